/*
 * Drives a throwable shield through a small state machine. Throw runs after a delay: it detaches
 * the shield from the arm bone, picks a first target or a straight flight line, and adds physics
 * components. FixedUpdate then moves the shield each step according to the current stage. Every
 * collision damages a character at most once, counts a hit and chooses the next target, until the
 * hit limit sends the shield back to the owner. Touching the owner after a short grace time
 * reattaches the shield to the arm, resets the throw state and raises OnReturned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class ShieldController : MonoBehaviour
{
    [SerializeField]
    private float _shieldDamage;
    [SerializeField]
    private float _radius;
    [SerializeField]
    private float _throwingRange;
    [SerializeField]
    private float _flyingSpeed;
    /// <summary>
    /// Seconds since the throw began; it is compared with _ignorePlayerTime so the owner does not
    /// catch the shield right after it leaves the hand.
    /// </summary>
    private float _currentFlyTime;
    [SerializeField]
    private float _knockBackForce;
    [SerializeField]
    private float _throwTimeOffset;
    [SerializeField]
    private float _takeTimeOffset;
    [SerializeField]
    private int _maxHitAmount;
    /// <summary>
    /// Collisions made during the current throw. Zero selects the first-target search, and reaching
    /// _maxHitAmount sends the shield home.
    /// </summary>
    private int _currentHitAmount;
    private Vector3 _flyingDirection = Vector3.zero;
    [SerializeField]
    private Vector3 _flyingRotation = Vector3.zero;
    /// <summary>
    /// Local pose under the arm bone, captured in Awake and restored each time the shield goes back
    /// into the arm.
    /// </summary>
    private Vector3 _initialPosition = Vector3.zero;
    private Quaternion _initialRotation = Quaternion.identity;
    private Transform _target;
    private Transform _owner;

    /// <summary>
    /// Characters already damaged during this throw, so each takes damage at most once per throw;
    /// the list is cleared on pickup.
    /// </summary>
    private List<GTAThirdPersonCharacter> _hitTargets = new List<GTAThirdPersonCharacter>();
    private float _ignorePlayerTime = 0.1f;

    [SerializeField]
    private Transform shieldInBack;
    private Transform _boneForShieldInArm;

    private MeshCollider _collider;
    private Rigidbody _rigidbody;

    private ShieldPosition _shieldPosition = ShieldPosition.onBack;

    public event Action OnHitSomething;
    public event Action OnHitNPC;
    public event Action OnReturned;
    private ShieldFlyingStage _shieldFlyingStage;
    private bool takeInArmShield;

    /// <summary>
    /// none means the shield is held, in the arm or on the back; the other stages decide how
    /// FixedUpdate moves it.
    /// </summary>
    private enum ShieldFlyingStage
    {
        none = 0,
        flyingSomewhere = 1,
        flyingToTarget = 2,
        returning = 3
    }

    public enum ShieldPosition
    {
        inArm = 0,
        onBack = 1
    }

    public ShieldPosition ActualShieldPosition
    {
        get { return _shieldPosition; }
        // Reparents the shield to the arm bone or the back holder and snaps its local pose.
        // Assigning a value outside the two members changes nothing.
        set
        {
            switch (value)
            {
                case ShieldPosition.inArm:
                    transform.parent = _boneForShieldInArm;
                    transform.localPosition = _initialPosition;
                    transform.localRotation = _initialRotation;
                    _shieldPosition = ShieldPosition.inArm;
                    break;
                case ShieldPosition.onBack:
                    transform.parent = shieldInBack;
                    transform.localPosition = Vector3.zero;
                    transform.localRotation = Quaternion.identity;
                    _shieldPosition = ShieldPosition.onBack;
                    break;
            }
        }
    }

    public bool Thrown
    {
        get { return _shieldFlyingStage != ShieldFlyingStage.none; }
    }

    private void Awake()
    {
        // The shield starts under its arm bone. That parent and the local pose are recorded before
        // the shield moves to the back holder, and the hierarchy root becomes the owner.
        _initialPosition = transform.localPosition;
        _initialRotation = transform.localRotation;
        _owner = transform.root;
        _boneForShieldInArm = transform.parent;
        ActualShieldPosition = ShieldPosition.onBack;
    }

    /// <summary>
    /// Each physics step moves the shield a fixed _flyingSpeed, not scaled by time, so its real
    /// speed depends on the fixed timestep.
    /// </summary>
    private void FixedUpdate()
    {
        switch (_shieldFlyingStage)
        {
            case ShieldFlyingStage.none:
                break;
            case ShieldFlyingStage.flyingSomewhere:
                // Once the shield is beyond _throwingRange from the owner, the free flight turns
                // into a return.
                if ((transform.position - _owner.position).magnitude > _throwingRange)
                {
                    _shieldFlyingStage = ShieldFlyingStage.returning;
                    break;
                }
                transform.position += _flyingDirection * _flyingSpeed;
                break;
            case ShieldFlyingStage.flyingToTarget:
                // Aims one unit above the target's pivot.
                Vector3 targetPos = _target.position + Vector3.up;
                Vector3 directrion = (targetPos - transform.position).normalized;
                transform.position = transform.position + directrion * _flyingSpeed;
                break;
            case ShieldFlyingStage.returning:
                // Homes on the arm bone; pickup happens on contact with the owner, not on arrival.
                transform.position = transform.position + (_boneForShieldInArm.position - transform.position).normalized * _flyingSpeed;
                break;
        }
        // The timer keeps counting while idle; Throw and pickup reset it.
        _currentFlyTime += Time.fixedDeltaTime;
    }

    private void OnTriggerEnter(Collider other)
    {
        // While the shield is on the back, contact with the owner is ignored.
        if (_shieldPosition == ShieldPosition.onBack)
            return;
        if (other.transform == _owner && _currentFlyTime > _ignorePlayerTime)
            PickUpShied();
    }

    private void OnCollisionEnter(Collision collision)
    {
        Collider other = collision.collider;
        // Any collider under the owner's hierarchy counts as the owner. Before the grace time it
        // is ignored and no hit is counted.
        if ((other.transform.root).Equals(_owner))
        {
            if (_currentFlyTime > _ignorePlayerTime)
            {
                PickUpShied();
            }
            return;
        }

        if (other.gameObject.GetComponent<Rigidbody>() != null)
        {
            // The force uses the unnormalized offset, so a body whose centre is farther from the
            // shield is pushed harder.
            other.gameObject.GetComponent<Rigidbody>().AddForce((other.transform.position - transform.position) * _knockBackForce);

            if (OnHitSomething != null)
                OnHitSomething();
        }

        // Damage needs CharLife on the hit collider's object and a character component above it; a
        // character already in _hitTargets is skipped.
        if (other.gameObject.GetComponent<CharLife>() != null)
        {
            GTAThirdPersonCharacter tpc = other.GetComponentInParent<GTAThirdPersonCharacter>();
            if (tpc != null && !AlreadyHit(tpc))
            {
                other.gameObject.GetComponent<CharLife>().TakeDamage(_shieldDamage, _owner.gameObject, 1f);
                if (OnHitNPC != null)
                    OnHitNPC();
                _hitTargets.Add(tpc);
            }
        }
        // Every collision with something other than the owner counts toward the hit limit,
        // including objects without a character.
        _currentHitAmount++;
        // Pushes the fly time past the grace period so the owner can catch the shield soon after a
        // bounce.
        _currentFlyTime += _ignorePlayerTime;
        _target = ChooseTarget();
    }

    private bool AlreadyHit(GTAThirdPersonCharacter tpc)
    {
        if (_hitTargets.Contains(tpc))
            return true;
        return false;
    }

    /// <summary>
    /// With no hits yet, the search looks ahead of the owner; otherwise it looks around the
    /// shield's current position. Each branch also sets the flying stage.
    /// </summary>
    private Transform ChooseTarget()
    {
        if (_currentHitAmount > 0)
            return ChooseNextTarget();
        return ChooseFirstTarget();
    }

    private Transform ChooseNextTarget()
    {
        // Hit limit reached, so the owner becomes the target and is flown to as flyingToTarget.
        // With _maxHitAmount 3, the third collision sends the shield home.
        if (_currentHitAmount >= _maxHitAmount)
        {
            _shieldFlyingStage = ShieldFlyingStage.flyingToTarget;
            return _owner;
        }
        Collider[] cols = Physics.OverlapSphere(transform.position, _radius, 16);
        if (cols.Length > 0)
        {
            Transform target = null;
            for (int i = 0; i < cols.Length; i++)
            {
                GTAThirdPersonCharacter tpc = cols[i].transform.root.GetComponent<GTAThirdPersonCharacter>();
                // Takes the first character in result order that is not yet hit, not the owner and
                // not ragdolled. Each character's object needs a RagdollHelper.
                if (tpc != null && !AlreadyHit(tpc) && tpc != _owner.GetComponent<GTAThirdPersonCharacter>() && !tpc.GetComponent<RagdollHelper>().ragdolled)
                {
                    target = tpc.transform;
                    break;
                }
            }

            // With no fitting target the shield returns, so flyingToTarget never starts here with
            // a null _target.
            if (target != null)
                _shieldFlyingStage = ShieldFlyingStage.flyingToTarget;
            else
                _shieldFlyingStage = ShieldFlyingStage.returning;
            return target;
        }
        _shieldFlyingStage = ShieldFlyingStage.returning;
        return null;
    }

    private Transform ChooseFirstTarget()
    {
        RaycastHit[] hitInfos = new RaycastHit[0];
        // Sweeps a sphere of radius 5 from the owner along its forward direction, up to
        // _throwingRange.
        hitInfos = Physics.SphereCastAll(_owner.position, 5, _owner.forward, _throwingRange, 16);
        for (int i = 0; i < hitInfos.Length; i++)
        {
            // Skips the owner and ragdolled characters. The collider transform of the first valid
            // hit becomes the target, not its root.
            if (!hitInfos[i].transform.root.Equals(_owner) && hitInfos[i].transform.root.GetComponent<GTAThirdPersonCharacter>() && !hitInfos[i].transform.root.GetComponent<RagdollHelper>().ragdolled)
            {
                _shieldFlyingStage = ShieldFlyingStage.flyingToTarget;
                return hitInfos[i].collider.transform;
            }
        }
        // With no target, the shield flies straight along the owner's facing until the range check
        // turns it back.
        _shieldFlyingStage = ShieldFlyingStage.flyingSomewhere;
        _flyingDirection = _owner.transform.forward;
        return null;
    }

    /// <summary>
    /// Returns the shield to the held state. _rigidbody and _collider are created in Throw, so this
    /// relies on a throw having run first.
    /// </summary>
    private void PickUpShied()
    {
        ActualShieldPosition = ShieldPosition.inArm;
        _currentHitAmount = 0;
        _shieldFlyingStage = ShieldFlyingStage.none;
        _hitTargets.Clear();
        // Making the body kinematic and the collider a trigger again lets the held shield follow
        // its parent and stop pushing bodies.
        _rigidbody.isKinematic = true;
        _collider.isTrigger = true;
        _currentFlyTime = 0;

        if (OnReturned != null)
            OnReturned();
    }

    /// <summary>
    /// Stores the choice for the delayed TakeOffShield and cancels any pending Throw, so an earlier
    /// scheduled throw does not fire after the shield is put away.
    /// </summary>
    public void TakeShied(bool takeInArm)
    {
        takeInArmShield = takeInArm;
        CancelInvoke("Throw");
        // Invoke looks methods up by name, so renaming TakeOffShield or Throw breaks these calls
        // without a compile error.
        Invoke("TakeOffShield", _takeTimeOffset);
    }

    private void TakeOffShield()
    {
        if (takeInArmShield)
        {
            ActualShieldPosition = ShieldPosition.inArm;
            return;
        }
        ActualShieldPosition = ShieldPosition.onBack;
    }

    public void ThrowShield()
    {
        Invoke("Throw", _throwTimeOffset);
    }

    private void Throw()
    {
        transform.parent = null;
        _currentFlyTime = 0;
        // Choosing the target also sets the flying stage that FixedUpdate starts from.
        _target = ChooseTarget();

        if (_collider == null)
        {
            // These are created once, on the first throw. Convex is required for a mesh collider
            // on a non-kinematic rigidbody.
            _collider = gameObject.AddComponent<MeshCollider>();
            _collider.convex = true;
            _collider.isTrigger = true;
        }

        if (_rigidbody == null)
        {
            _rigidbody = gameObject.AddComponent<Rigidbody>();
            // With no gravity and no angular drag, the flight path comes only from FixedUpdate's
            // position steps and from collisions.
            _rigidbody.useGravity = false;
            _rigidbody.angularDrag = 0;
        }
        _rigidbody.isKinematic = false;
        _collider.isTrigger = false;

        // Sets a fixed world rotation from _flyingRotation, independent of the owner's facing.
        transform.rotation = Quaternion.Euler(_flyingRotation);
    }

    private void OnEnable()
    {
        // _owner comes from Awake, which runs before OnEnable. The shield is destroyed together
        // with the main character.
        _owner.GetComponent<GTAThirdPersonCharacter>().OnDestroyMainCharacter += DestroyShield;
    }

    private void OnDisable()
    {
        _owner.GetComponent<GTAThirdPersonCharacter>().OnDestroyMainCharacter -= DestroyShield;
    }

    private void DestroyShield()
    {
        Destroy(gameObject);
    }
}
