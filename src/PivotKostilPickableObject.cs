/*
 * Waits for a FixedJoint in its children to break and then makes this GameObject pickable with the
 * serialized offset. AddComponent runs PickableObject's Awake and OnEnable at once, which
 * registers it in the static pickable list before the offset is set.
 */
using UnityEngine;

public class PivotKostilPickableObject : MonoBehaviour
{
    private Transform _pickableObject;
    private FixedJoint _joint;
    private Collider _collider;
    [SerializeField]
    private Vector3 _offset = Vector3.zero;
    private bool _isPivotInCenter =false;

    void Awake()
    {
        // Requires a FixedJoint somewhere in this object's children; otherwise Awake throws.
        _joint = GetComponentInChildren<FixedJoint>();
        _pickableObject = _joint.gameObject.transform;
        _collider = _pickableObject.GetComponent<Collider>();
    }

    void OnJointBreak(float breakForce)
    {
        PickableObject po = gameObject.AddComponent<PickableObject>();
        po.Offset = _offset;
    }

}
