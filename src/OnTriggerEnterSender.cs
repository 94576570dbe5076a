/*
 * Raises onEnter for colliders that pass a chain of filters: an optional Player tag on the root,
 * an optional standing GTAThirdPersonCharacter on the root, a cap on total sends and a minimum gap
 * in seconds between sends.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityStandardAssets.Characters.ThirdPerson;

public class OnTriggerEnterSender : MonoBehaviour
{
    [System.Serializable]
    public class EventOnEnter : UnityEvent<Transform> { }
    [System.Serializable]
    public class EventOnExit : UnityEvent<Transform> { }
    [System.Serializable]
    public class EventOnStay : UnityEvent<Transform> { }

    public EventOnEnter onEnter = new EventOnEnter();
    [SerializeField]
    float _countSender;

    float _tempCountSender;

    [SerializeField]
    bool _isPlayer = true;

    [SerializeField]
    bool _isRagdollForbidden = true;

    const string tagPlayer = "Player";

    float _lastTime;

    [SerializeField]
    float _timeNextEnter = 5;
    /// <summary>
    /// Backdating by the gap lets the first entry after enabling pass the cooldown at once.
    /// </summary>
    void OnEnable() => _lastTime = Time.time - _timeNextEnter;

    private void OnTriggerEnter(Collider other)
    {
        if (BaseAction(other))
            onEnter.Invoke(other.transform);
    }

    private bool BaseAction(Collider other)
    {
        if (!enabled)
            return false;

        var typeTran = other.transform;

        // The tag is read from the root, so any child collider of the player counts.
        if (_isPlayer)
            if (!typeTran.root.CompareTag(tagPlayer))
                return false;


        if (_isRagdollForbidden)
        {
            var main = typeTran.root.GetComponent<GTAThirdPersonCharacter>();
            // With the ragdoll filter on, a root without the character component is rejected as
            // well.
            if (!main || !main.GetIsStandable())
                return false;
        }

        // A cap of 0 means onEnter never fires.
        if (_countSender != 0)
        {
            // The counter is never reset here, so with a cap of 2 and a gap of 5, sends happen at
            // t and no earlier than t+5, then never again.
            if (_tempCountSender < _countSender)
                if (_lastTime == 0 || Time.time - _lastTime >= _timeNextEnter)
                {
                    _lastTime = Time.time;
                    _tempCountSender++;
                    return true;
                }
        }

        return false;
    }
}
