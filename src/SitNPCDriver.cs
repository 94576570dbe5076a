/*
 * On Start, closes this car's driver-side doors. If no driver sits in the car, it spawns a random
 * NPC from the inspector list and seats it as the driver.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using DG.Tweening;

public class SitNPCDriver : MonoBehaviour 
{
    [System.Serializable]
    public class HumanDriver
    {
        public string keyName = string.Empty;
        public NpcTypes.NpcType npcType;
    }

    [SerializeField]
    private List<HumanDriver> _npcDriverRandomList;

    void Start () 
    {
		AddHumanDriverInCar(transform);
    }

    private Transform MakeHumanDriver()
    {
        // The integer Random.Range excludes its maximum, so every entry can be picked; an empty
        // list makes the index throw.
        var driver = _npcDriverRandomList[Random.Range(0, _npcDriverRandomList.Count)];
        Transform driverPrefub = null;

        // An empty keyName picks any NPC of npcType; otherwise the NPC with that exact name is
        // used.
        if (driver.keyName == string.Empty)
        {
            driverPrefub = NpcAsset.Instance.GetRandomNpc(driver.npcType);
        }
        else
        {
            driverPrefub = NpcAsset.Instance.GetExactNpc(driver.keyName);
        }

        // Spawns the NPC at 5000 on each axis, away from the scene, until SitInCar places it.
        return Instantiate(driverPrefub, Vector3.one * 5000, new Quaternion());
    }

    private void AddHumanDriverInCar(Transform car)
    {
        var sitComponent = car.GetComponentInChildren<CarSeatsSystem>();

        if(sitComponent.DriverDoor)
            sitComponent.DriverDoor.IsOpened = false;
        if (sitComponent.DriverPassangerDoor)
            sitComponent.DriverPassangerDoor.IsOpened = false;

        if (sitComponent.HumanDriver != null)
        {
            return;
        }

        var human = MakeHumanDriver();
        var thirdPerson = human.GetComponent<GTAThirdPersonCharacter>();
        thirdPerson.SitInCar(car, true);
    }
}
