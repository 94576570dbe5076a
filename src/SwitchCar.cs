/*
 * Replaces a car on the road with an instance of a parked prefab chosen by ID, at the same
 * position and rotation. The road car is disabled and the new car gets an
 * IsCameraFarAwayThenDestroyCar. If it has an RCC controller, the engine is stopped and control
 * switched off. Traffic listeners hear of it through OnCarSpawned.
 */
using UnityEngine;

public class SwitchCar : MonoBehaviour {
    public static SwitchCar instance;
    public Transform[] stayPrefabsCars;
	
	void Awake () {
        // The last SwitchCar to run Awake becomes the instance.
        instance = this;
	}

    public Transform SwitchCar2(Transform carOnRoad, int id)
    {
        var cp = FindCar(id);
        var pos = carOnRoad.position;
        var rot = carOnRoad.rotation;
        carOnRoad.gameObject.SetActive(false);
        var npcCar = Instantiate(cp, pos, rot);
        npcCar.gameObject.AddComponent<IsCameraFarAwayThenDestroyCar>();
        RCC_CarControllerV3 cc = npcCar.gameObject.GetComponent<RCC_CarControllerV3>();
        if (cc)
        {
            // KillOrStartEngine is called only while the engine runs.
            if (cc.engineRunning)
                cc.KillOrStartEngine();
            cc.canControl = false;
        }
        if(TrafficEventMaster.Instance.OnCarSpawned != null)
            TrafficEventMaster.Instance.OnCarSpawned(npcCar.GetComponent<CarLife>());
        return npcCar;
    }
    Transform FindCar(int id)
    {
        // id is a direct index into stayPrefabsCars.
        return stayPrefabsCars[id];
    }
}
