/*
 * Extends the base generator so that each spawned traffic car is made controllable and pushed
 * forward. A car without a driver gets a random NPC driver, and the spawn is reported through
 * TrafficEventMaster. The Start, SpawnObjects and generate overrides only defer to the base class.
 */
using System.Collections;
using UnityEngine;

public class TrafficCarsGenerator : Generator
{
    public float maxSpeed = 60;
    public int accuracy = 1;
    
    protected override void Start()
    {
        base.Start();
    }

    protected override Transform SpawnNewObject(Transform point, out bool isInstance)
    {
        Transform newCar = base.SpawnNewObject(point, out isInstance);
        RCC_CarControllerV3 controller = newCar.gameObject.GetComponent<RCC_CarControllerV3>();
        controller.canControl = true;
        // The new car starts moving at 10 units per second along its own forward axis.
        newCar.GetComponent<Rigidbody>().velocity = newCar.forward * 10;
        AddRandomHumanDriverInCar(newCar);

        // The spawn event is raised only when a handler is attached.
        if (TrafficEventMaster.Instance.OnCarSpawned != null)
        {
            TrafficEventMaster.Instance.OnCarSpawned(newCar.GetComponent<CarLife>());
        }
        return newCar;

    }
    
    void AddRandomHumanDriverInCar(Transform car)
    {
        var seatSystem = car.GetComponentInChildren<CarSeatsSystem>();

        // Both front doors are set closed first; on an inactive car the door rotation snaps rather
        // than animates.
        if (seatSystem.DriverDoor)
            seatSystem.DriverDoor.IsOpened = false;
        if (seatSystem.DriverPassangerDoor)
            seatSystem.DriverPassangerDoor.IsOpened = false;
        // A car that already has a driver keeps it and gets no new NPC.
        if (seatSystem.HumanDriver != null)
            return;

        // The NPC is instantiated at (5000, 5000, 5000) and then passed to SitInCar for this car.
        var humanDriver = Instantiate(NpcAsset.Instance.GetRandomNpc(NpcTypes.NpcType.footPassangers), Vector3.one * 5000, new Quaternion());
        var character = humanDriver.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        character.SitInCar(car, true);
    }

    protected override IEnumerator SpawnObjects()
    {
        return base.SpawnObjects();
    }

    public override void StartGenerate()
    {
        base.StartGenerate();
    }

    public override void StopGenerate()
    {
        base.StopGenerate();
    }
}
