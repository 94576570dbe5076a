/*
 * Subscribes to NPC spawn, damage and death events and to the player getting into and out of a
 * car, and unsubscribes on destroy. Every handler body holds only a comment. Because subscription
 * happens in Start, both event masters' Instance must exist by then and still exist when this
 * object is destroyed.
 */
using UnityEngine;

public class NPCEventListener : MonoBehaviour
{
    void Start()
    {
        NPCEventMaster.Instance.OnNPCSpawned += OnNPCSpawned;
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
        TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
        TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
    }

    void OnDestroy()
    {
        NPCEventMaster.Instance.OnNPCSpawned -= OnNPCSpawned;
        NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
        NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
        TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;
    }

    void OnNPCDied(CharLife charLife)
    {
        // смерть бота
    }

    void OnNPCDamaged(CharLife charLife, GameObject source)
    {
        // атака бота
    }

    void OnNPCSpawned(CharLife charLife)
    {
        // спавн бота
    }

    void OnGetInTheCar (CharLife charLife, CarLife carLife)
    {
        // игрок запрыгивает в машину
    }
    void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        // игрок выпрыгивает из машины
    }
}
