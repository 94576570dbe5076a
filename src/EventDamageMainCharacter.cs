/*
 * Listens to the global NPC damage event while enabled and raises the parameterless OnDamage only
 * when the damaged CharLife's object is tagged Player.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventDamageMainCharacter : MonoBehaviour
{
    [System.Serializable]
    public class EventSimpleOnDamage : UnityEvent { }

    [SerializeField]
    const string tagPlayer = "Player";
    public EventSimpleOnDamage OnDamage = new EventSimpleOnDamage();

    void OnEnable() => NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
    /// <summary>
    /// The Instance check skips unsubscribing when NPCEventMaster has already been destroyed.
    /// </summary>
    void OnDisable() { if (NPCEventMaster.Instance) NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged; }
    void OnNPCDamaged(CharLife charLife, GameObject source)
    {
        if (charLife.gameObject.CompareTag(tagPlayer))
            OnDamage.Invoke();
    }

}
