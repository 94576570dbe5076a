/*
 * Settings of a CharacterJoint are copied into serialized fields, and an equal joint is later
 * rebuilt on this GameObject. Calls go in order. CopyValuesAndDestroyJoint fills the fields from a
 * live joint and removes that joint. CreateJointAndDestoryThis then adds a fresh CharacterJoint,
 * writes the fields into it and removes this component. Because the fields are serialized, the
 * kept settings show in the inspector and are saved with the object between the two calls.
 */
using UnityEngine;

/// <summary>
/// Stands in for a CharacterJoint while a ragdoll is frozen: it keeps the joint's settings, the
/// joint itself is removed, and CreateJointAndDestoryThis puts an equal joint back.
/// </summary>
public class CharacterJointDisabler : MonoBehaviour
{
    [SerializeField] private Rigidbody _connectedBody;
    [SerializeField] private Vector3 _anchor;
    [SerializeField] private Vector3 _connectedAnchor;
    [SerializeField] private bool _autoConfigureConnectedAnchor;
    [SerializeField] private Vector3 _axis;
    [SerializeField] private Vector3 _swingAxis;
    /// <summary>
    /// SoftJointLimit and SoftJointLimitSpring are structs, so these fields hold copies of the
    /// values rather than links to the old joint.
    /// </summary>
    [SerializeField] private SoftJointLimit _lowTwistLimit;
    [SerializeField] private SoftJointLimit _highTwistLimit;
    [SerializeField] private SoftJointLimit _swing1Limit;
    [SerializeField] private SoftJointLimit _swing2Limit;
    [SerializeField] private SoftJointLimitSpring _twistLimitSpring;
    [SerializeField] private SoftJointLimitSpring _swingLimitSpring;
    [SerializeField] private bool _enableProjection;
    [SerializeField] private float _projectionDistance;
    [SerializeField] private float _projectionAngle;
    [SerializeField] private float _breakForce;
    [SerializeField] private float _breakTorque;
    [SerializeField] private bool _enableCollision;
    [SerializeField] private bool _enablePreprocessing;
    [SerializeField] private float _massScale;
    [SerializeField] private float _connectedMassScale;

    /// <summary>
    /// A null joint throws on the first property read, before anything is destroyed. A joint on
    /// another GameObject is still restored onto this component's own GameObject.
    /// </summary>
    public void CopyValuesAndDestroyJoint(CharacterJoint joint)
    {
        _connectedBody = joint.connectedBody;
        _anchor = joint.anchor;
        _connectedAnchor = joint.connectedAnchor;
        _autoConfigureConnectedAnchor = joint.autoConfigureConnectedAnchor;
        _axis = joint.axis;
        _swingAxis = joint.swingAxis;
        _lowTwistLimit = joint.lowTwistLimit;
        _highTwistLimit = joint.highTwistLimit;
        _swing1Limit = joint.swing1Limit;
        _swing2Limit = joint.swing2Limit;
        _twistLimitSpring = joint.twistLimitSpring;
        _swingLimitSpring = joint.swingLimitSpring;
        _enableProjection = joint.enableProjection;
        _projectionDistance = joint.projectionDistance;
        _projectionAngle = joint.projectionAngle;
        _breakForce = joint.breakForce;
        _breakTorque = joint.breakTorque;
        _enableCollision = joint.enableCollision;
        _enablePreprocessing = joint.enablePreprocessing;
        _massScale = joint.massScale;
        _connectedMassScale = joint.connectedMassScale;

        // Destroy takes effect at the end of the frame, so the joint lingers briefly; every value
        // has already been read by this point.
        Destroy(joint);
    }

    public void CreateJointAndDestoryThis()
    {
        // Without a prior copy, the joint is built from whatever the fields hold, such as values
        // set in the inspector.
        CharacterJoint joint = gameObject.AddComponent<CharacterJoint>();
        // The connected anchor is set after turning auto-configuration off, so the kept value is
        // not recomputed.
        joint.autoConfigureConnectedAnchor = _autoConfigureConnectedAnchor;
        joint.connectedBody = _connectedBody;
        joint.anchor = _anchor;
        joint.connectedAnchor = _connectedAnchor;
        joint.axis = _axis;
        joint.swingAxis = _swingAxis;
        joint.lowTwistLimit = _lowTwistLimit;
        joint.highTwistLimit = _highTwistLimit;
        joint.swing1Limit = _swing1Limit;
        joint.swing2Limit = _swing2Limit;
        joint.twistLimitSpring = _twistLimitSpring;
        joint.swingLimitSpring = _swingLimitSpring;
        joint.enableProjection = _enableProjection;
        joint.projectionDistance = _projectionDistance;
        joint.projectionAngle = _projectionAngle;
        joint.breakForce = _breakForce;
        joint.breakTorque = _breakTorque;
        joint.enableCollision = _enableCollision;
        joint.enablePreprocessing = _enablePreprocessing;
        joint.massScale = _massScale;
        joint.connectedMassScale = _connectedMassScale;

        // Removes only this component; the new joint stays on the GameObject.
        Destroy(this);
    }
}
