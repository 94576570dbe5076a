/*
 * Holds the traffic event delegates that other components invoke and subscribe to. The instance is
 * found lazily by a scene search and cached.
 */
using UnityEngine;

public class TrafficEventMaster : MonoBehaviour {

    private static TrafficEventMaster instance;

    public System.Action<CarLife, GameObject> OnCarDamaged;
    public System.Action<CarLife> OnCarDestroyed;

    public System.Action<CarLife> OnCarSpawned;
    public System.Action<CarLife, CarLife> OnCarCollision;
    public System.Action<CharLife, CarLife> OnGetInTheCar;
    public System.Action<CharLife, CarLife> OnGetOutTheCar;

    public static TrafficEventMaster Instance
    {
        get 
        { 
            // The search runs again on every access for as long as no TrafficEventMaster exists,
            // and returns null in that case.
            if (instance == null) instance = FindObjectOfType<TrafficEventMaster>();
            return instance; 
        }
    }
}
