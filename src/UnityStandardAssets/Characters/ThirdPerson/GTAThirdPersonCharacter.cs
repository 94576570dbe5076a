/*
 * Drives a humanoid character by combining Rigidbody physics with Animator root motion. Move only
 * stores input, and FixedUpdate feeds it to MovePrivate, which updates stamina, ground probing,
 * climbing, flight thrust, turning and jumping before it pushes parameters to the Animator;
 * OnAnimatorMove then turns root-motion deltas into rigidbody velocity. LateUpdate runs one pass
 * per physics step for aiming, collider radius, flight hip tilt and weapon updates, and it also
 * pins any carried object to a hand bone. Weapons are cloned from Inventory entries onto a bone,
 * with ammo handed back and forth, while car seating and object pick-up run through helper
 * components added on demand and advanced by animator triggers. Animator hashes are set in Start,
 * so SitInCar postpones a forced seating requested before Start until the first Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (Animator))]
    public class GTAThirdPersonCharacter : MonoBehaviour
    {
        /// <summary>
        /// Animator state name that HandleGroundedMovement requires on layer 0 before it allows a
        /// jump.
        /// </summary>
        private const string grounded = "Grounded";

        /// <summary>
        /// Position at the previous MovePrivate step; the difference from the current position
        /// gives the velocity estimate.
        /// </summary>
        private Vector3 last_pos;

        /// <summary>
        /// Set by SuperAttake; while true, MakeUdar triples both the stamina it spends and the
        /// damage and push it deals.
        /// </summary>
        private bool isSuperAttake;
        
        /// <summary>
        /// Degrees per second, scaled by m_TurnAmount and fixedDeltaTime and blended by forward
        /// amount. Example: turn 0.5 at 480 with a step of 0.02 gives 4.8 degrees per step.
        /// </summary>
        [SerializeField] float m_MovingTurnSpeed = 480;
        [SerializeField] float m_StationaryTurnSpeed = 480;
        /// <summary>
        /// Used instead of the ground turn speeds while flying faster than 3 m/s; full turn input
        /// gives 90 × 0.02 = 1.8 degrees per step.
        /// </summary>
        [SerializeField] float m_FlyTurnSpeed = 90;
        /// <summary>
        /// Upward velocity set on a jump, multiplied by strangthParam; 5 × 1 gives 5 m/s.
        /// </summary>
        [SerializeField] float m_JumpPower = 5f;
        /// <summary>
        /// Only the excess over normal gravity is added while airborne: at 1 the extra force is
        /// zero, and at 2 it adds one more g.
        /// </summary>
        [Range(1f, 4f)] [SerializeField] float m_GravityMultiplier = 1f;
        /// <summary>
        /// Added to the layer-0 normalized time before UpdateAnimator picks which leg trails in a
        /// jump.
        /// </summary>
        [SerializeField] float m_RunCycleLegOffset = 0.2f;
        /// <summary>
        /// Scales root-motion displacement before OnAnimatorMove converts it into rigidbody
        /// velocity.
        /// </summary>
        [SerializeField] float m_MoveSpeedMultiplier = 1f;
        /// <summary>
        /// Sent to the Animator once in Start; the FightingSpeedMultiplier setter only stores the
        /// field.
        /// </summary>
        [SerializeField] float _fightingSpeedMultiplier = 1f;
        /// <summary>
        /// Becomes Animator.speed while grounded with non-zero input, which also scales root-motion
        /// speed.
        /// </summary>
        [SerializeField] public float m_AnimSpeedMultiplier = 1f;
        [SerializeField] float m_GroundCheckDistance = 0.3f;
        /// <summary>
        /// World velocity measured from the change in transform position each step, not read from
        /// the Rigidbody; it drives flight pitch, flying turns and ground-check ranges.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public Vector3 velocity = Vector3.zero;
                
        Rigidbody m_Rigidbody;
        Animator m_Animator;
        private float m_OrigGroundCheckDistance;
        const float k_Half = 0.5f;
        /// <summary>
        /// Local-space input after projection onto the ground plane: x becomes turn, z becomes
        /// forward.
        /// </summary>
        float m_TurnAmount;
        float m_ForwardAmount;
        Vector3 m_GroundNormal;
        /// <summary>
        /// Capsule height and centre after Awake's resize; ScaleCapsuleForCrouching restores them
        /// when standing.
        /// </summary>
        float m_CapsuleHeight;
        Vector3 m_CapsuleCenter;
        CapsuleCollider m_Capsule;
        bool m_Crouching;

        private GameObject m_gun;
        private GameObject rocet_gun;
        private GameObject pistol_gun;
        private GameObject shot_gun;
        private GameObject knife;

        private RagdollHelper m_ragdolThis;
        /// <summary>
        /// Time of the last knock-down; SetIsStandable refuses to stand up again for 2 seconds
        /// after it.
        /// </summary>
        private float lastTimeRagdoled;

        /// <summary>
        /// кость на которую крепятся орудия
        /// </summary>
        public Transform boneForWeapons;

        /// <summary>
        /// Clone of an inventory weapon, parented to boneForWeapons; SetCurrentWeapon destroys it
        /// on every switch.
        /// </summary>
        public Weapon currentWeapon;
        private Inventory m_Inventory;
        /// <summary>
        /// True while the ReloadWeapon coroutine waits.
        /// </summary>
        private bool reloading;

        private Transform spine;

        /// <summary>
        /// Given from the Inventory in Start, but only if an Inventory component exists.
        /// </summary>
        public Weapon.WeaponID startingWeapon;

        public bool canFly;
        
        /// <summary>
        /// Written by CheckGroundStatus every step and cleared early by a jump so that
        /// OnAnimatorMove stops overwriting velocity.
        /// </summary>
        private bool m_IsGrounded = true;

        /// <summary>
        /// Scales jump height, melee damage and melee push.
        /// </summary>
        public float strangthParam = 1f;
        /// <summary>
        /// Kept within [0, staminaMaxParam] each step; at 0 the character is knocked down. Attacks,
        /// flight and weapon events spend it.
        /// </summary>
        public float staminaParam = 1f;
        /// <summary>
        /// Sets the regeneration rate as well as the cap. With a cap of 1 and full forward input,
        /// gain and drain cancel: +0.0002 − 0.0002 per 0.02 s step.
        /// </summary>
        public float staminaMaxParam = 1f;

        [SerializeField]
        private bool _canPickUpObjects;

        /// <summary>
        /// Raised from OnDestroy.
        /// </summary>
        public event Action OnDestroyMainCharacter;

        private ThirdPersonalAimController _aimController;
        private Transform _myTransform;

        /// <summary>
        /// World-space aim point set by outside code; ManualLateUpdate converts it into the ranged
        /// weapon's fire-spot space.
        /// </summary>
        private Vector3 _aimTargetPos = Vector3.zero;
        public Vector3 AimTargetPos
        {
            get
            {
                return _aimTargetPos;
            }
            set
            {
                _aimTargetPos = value;
            }
        }

        /// <summary>
        /// Fire-spot-local aim point. ManualLateUpdate hands the controller the value from the
        /// previous pass and only then recomputes it.
        /// </summary>
        private Vector3 _aimTargetPosByFireSpot = Vector3.zero;

        /// <summary>
        /// Animator parameter hashes; all stay 0 until UpdateAnimatorStringToHash runs in Start.
        /// </summary>
        private int _hashAttack;
        private int _hashJumpLeg;
        private int _hashJump;
        private int _hashCrouch;
        private int _hashOnGround;
        private int _hashTurn;
        private int _hashForward;
        private int _hashReload;
        private int _hashWeaponID;
        private int _hashFlyMode;
        private int _hashKikFootType1;
        private int _hashKikFootType2;

        private int _hashClimbing;

        private int _hashClimbingUp;

        private int _enterCarTrigger;
        private int _enterCarTriggerMirror;
        private int _enterCarTriggerForced;
        private int _exitCarTrigger;

        private int _hashCarrying;

        private int _hashResetAttack;

        private int _pickUpObject;
        private int _throwObject;
        private int _pickedUpObject;

        private int _hashFightingMultiplier;

        private int _throwShield;
        private int _takeShied;

        /// <summary>
        /// -1 means the layer mask is not resolved yet; CheckGroundStatus resolves it to the
        /// Default and Vehicles layers on first use.
        /// </summary>
        private int groundMask = -1;

        private int _hashKickingLeftLeg;
        private int _hashKickingRightLeg;
        private int _hashBackward;
        private int _hashStepLeft;
        private int _hashStepRight;
        /// <summary>
        /// Rotation restored at the start of each MovePrivate. Any rotation applied between steps
        /// is discarded unless it came through a path that also updates this field, such as
        /// turning, climbing or Rotate.
        /// </summary>
        private Quaternion prevRotationY;

        float angleFly = 0;

        /// <summary>
        /// Jump input from the last step; ManualLateUpdate and HandleAirborneMovement read it to
        /// tell whether flight is active.
        /// </summary>
        bool isJumpPressed = false;
        /// <summary>
        /// Hip pitch in degrees added while airborne; it eases toward 90 − velAngle during active
        /// flight and back toward 0 otherwise.
        /// </summary>
        float turnXInFly = 0;
        /// <summary>
        /// Signed angle between the measured velocity and its horizontal direction; it is negative
        /// when falling.
        /// </summary>
        float velAngle;

        /// <summary>
        /// Base capsule radius captured in Awake; ManualLateUpdate doubles it above 10 m/s.
        /// </summary>
        private float _capsuleColliderRadius = 0.3f;

        public bool canClimbing;

        bool climbingUp = false;

        /// <summary>
        /// Reach of the climbing raycasts; HandleClimbingMovement also keeps the character 0.7 ×
        /// this distance off the wall.
        /// </summary>
        public float climbRadius = 1f;
        public float climbSpeed = 1f;

        /// <summary>
        /// Heights above the pivot for the upper and centre climbing rays. When the centre ray hits
        /// but the upper ray misses, the top of the wall has been reached.
        /// </summary>
        public float upperRaycastHeight = 1.7f;
        public float centerRaycastHeight = 1f;

        /// <summary>
        /// Update counts resetComboTimer up to resetComboDelay, and the Animator receives the
        /// remaining time. Example: 1 s after the last Attake call, ResetAttack is 2.
        /// </summary>
        private float resetComboDelay = 3f;
        private float resetComboTimer;

        /// <summary>
        /// Car whose forced seating was requested before the hashes existed; Update retries it and
        /// clears it.
        /// </summary>
        private Transform forcedSitInCarOnStart; 

        public CharacterFraction characterFraction;

        #region Controlling objects in hand

        public float FightingSpeedMultiplier
        {
            get
            {
                return _fightingSpeedMultiplier;
            }
            set
            {
                _fightingSpeedMultiplier = value;
            }
        }

        public bool CanPickUpObjects
        {
            get
            {
                return _canPickUpObjects;
            }
            set
            {
                _canPickUpObjects = value;
            }
        }

        /// <summary>
        /// Recomputed each step in MovePrivate, and only while canClimbing is set.
        /// </summary>
        public bool IsClimbing
        {
            get
            {
                return mClimbing;
            }
        }

        /// <summary>
        /// Airborne and faster than 10 m/s by Rigidbody speed. canFly is not checked, so a fast
        /// fall also counts.
        /// </summary>
        public bool IsFlying
        {
            get
            {
                return !m_IsGrounded && m_Rigidbody.velocity.magnitude > 10;
            }
        }

        [SerializeField]
        private CarrybleObject _objectInHand;

        /// <summary>
        /// Assigning an object refuses it when the character is ragdolled, has a seat or pick-up
        /// controller, or holds any weapon other than noWeapon. A refusal zeroes Carrying and keeps
        /// the current object.
        /// </summary>
        public CarrybleObject ObjectInHand
        {
            get
            {
                return _objectInHand;
            }
            set
            {
                if (value &&( !GetIsStandable() || _sitInCarController || _pickUpObjectController || ( currentWeapon && currentWeapon.weaponID != Weapon.WeaponID.noWeapon))){                    
                    m_Animator.SetFloat(_hashCarrying, 0);
                    return;
                }

                // The new object is taken before the old one is dropped and unsubscribed. The
                // Carrying float selects the object's animation.
                if (value)
                {
                    m_Animator.SetFloat(_hashCarrying, value.CarryingAnimation);
                    value.OnTake();

                    if (_objectInHand)
                    {
                        _objectInHand.OnDrop();
                        _objectInHand.OnDestroyObject -= OnCarryObjectDestroy;
                    }

                    // Destroying the carried object clears the hand through OnCarryObjectDestroy.
                    value.OnDestroyObject += OnCarryObjectDestroy;
                }else{                    
                    // A null value zeroes the Carrying float and drops and unsubscribes any
                    // current object.
                    m_Animator.SetFloat(_hashCarrying, 0);
                    if (_objectInHand)
                    {
                        _objectInHand.OnDrop();
                        _objectInHand.OnDestroyObject -= OnCarryObjectDestroy;
                    }
                }
                
                _objectInHand = value;
            }
        }

        /// <summary>
        /// Runs through the property so the Animator value and the drop call stay consistent.
        /// </summary>
        private void OnCarryObjectDestroy()
        {
            ObjectInHand = null;
            
        }

        #endregion

        private IKFootPlacer _ikFootPlacer;

        private CharLife _charLife;

        /// <summary>
        /// Adds any missing physics parts, sized for a 1.8 m tall, 0.3 m radius body divided by the
        /// local Y scale so the world size is unchanged. With a scale of 2, the local height is 0.9
        /// and the world height is 1.8.
        /// </summary>
        private void Awake()
        {
            _myTransform = transform;
            _aimController = new ThirdPersonalAimController(GetComponent<Animator>(), _myTransform);
            if (GetComponent<CapsuleCollider>() == null)
            {
                CapsuleCollider capCollider = gameObject.AddComponent<CapsuleCollider>();
                capCollider.center = new Vector3(0, 0.9f, 0) / transform.localScale.y;
                capCollider.radius = 0.3f/_myTransform.localScale.y;
                capCollider.height = 1.8f / _myTransform.localScale.y;
                capCollider.direction = 1; // Y axis
            }

            if (GetComponent<Rigidbody>() == null)
            {
                // An existing Rigidbody keeps its mass and drag; both branches switch to
                // continuous dynamic collision for fast movement.
                Rigidbody rb = gameObject.AddComponent<Rigidbody>();
                rb.mass = 80;
                rb.drag = 0f;
                rb.angularDrag = .05f;
                rb.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            }
            else
            {
                GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;
            }
            
            // Ensures the RagdollHelper exists, because many methods read m_ragdolThis without a
            // null check.
            if (GetComponent<RagdollHelper>() == null)
            {
                gameObject.AddComponent<RagdollHelper>();
            }

            if (GetComponent<CharLife>() == null)
            {
                _charLife =  gameObject.AddComponent<CharLife>();
            }
            else
            {
                _charLife = gameObject.GetComponent<CharLife>();
            }

            // Inventory and the other player helpers are added only when an enabled
            // GTAThirdPersonUserControl is present. Without an Inventory, TakeWeapon and the
            // starting weapon do nothing.
            if (GetComponent<GTAThirdPersonUserControl>() && GetComponent<GTAThirdPersonUserControl>().enabled)
            {
                if (GetComponent<Inventory>() == null)
                {
                    gameObject.AddComponent<Inventory>();
                }
                if (GetComponent<CharParameters_Kostil>() == null)
                {
                    gameObject.AddComponent<CharParameters_Kostil>();
                }
                if (GetComponent<CarDetecting>() == null)
                {
                    gameObject.AddComponent<CarDetecting>();
                }
            }

            prevRotationY = _myTransform.rotation;
            last_pos = _myTransform.position;
            m_ragdolThis = GetComponent<RagdollHelper>();
            m_Animator = GetComponent<Animator>();  
            // Steps the Animator with physics, which matches OnAnimatorMove dividing its delta by
            // fixedDeltaTime.
            m_Animator.updateMode = AnimatorUpdateMode.AnimatePhysics;
            m_Rigidbody = GetComponent<Rigidbody>();
            // Built-in gravity is off; the climbing branch turns it back on when no wall is ahead.
            m_Rigidbody.useGravity = false;
            m_Capsule = GetComponent<CapsuleCollider>();
            m_Inventory = GetComponent<Inventory>();            
            // Shrinks the capsule to 80% and raises it by 20% of the new height. Height 1.8
            // becomes 1.44, and centre 0.9 becomes 1.188, so the bottom sits 0.468 above the
            // pivot. CheckGroundStatus keeps the pivot on the ground. The height must be reduced
            // first because the centre shift uses the new height.
            m_Capsule.height = m_Capsule.height * .8f;
            m_Capsule.center = m_Capsule.center + Vector3.up * m_Capsule.height * .2f;
            m_CapsuleHeight = m_Capsule.height;
            m_CapsuleCenter = m_Capsule.center;            
            _capsuleColliderRadius = m_Capsule.radius;
            // Physics never rotates the body; only code such as ApplyExtraTurnRotation or root
            // motion does.
            m_Rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            m_OrigGroundCheckDistance = m_GroundCheckDistance;
            spine = m_Animator.GetBoneTransform(HumanBodyBones.Spine);

            // Weapons attach to the right hand unless another bone was assigned.
            if (boneForWeapons == null)
                boneForWeapons = m_Animator.GetBoneTransform(HumanBodyBones.RightHand);
        }

        /// <summary>
        /// Hashes must exist before any SetFloat or SetTrigger. Stamina and other logic already run
        /// in FixedUpdate, but animator calls made before this point use hash 0.
        /// </summary>
        void Start()
        {
            UpdateAnimatorStringToHash();
            m_Animator.SetFloat(_hashFightingMultiplier, _fightingSpeedMultiplier);

            if (m_Inventory)
            {
                Weapon wep = m_Inventory.GiveWeapon(startingWeapon);
                SetCurrentWeapon(wep);
            }

            // Foot IK uses this placer; OnAnimatorIK skips it until it exists.
            _ikFootPlacer = new IKFootPlacer(GetComponent<Animator>());
        }
        
        void Update()
        {
            // Retries the forced seating now that the hashes are set; the second call goes through
            // because _enterCarTriggerForced is no longer 0.
            if (forcedSitInCarOnStart)
            {
                SitInCar(forcedSitInCarOnStart, true);
                forcedSitInCarOnStart = null;
            }

            // Stops counting at the delay, so ResetAttack settles at 0 (or just below it) rather
            // than going far negative.
            if (resetComboTimer < resetComboDelay)
                resetComboTimer += Time.deltaTime;

            m_Animator.SetFloat(_hashResetAttack, resetComboDelay - resetComboTimer);



        }

        void OnDrawGizmos()
        {
            // Gizmos can draw in the editor before Awake, so the Rigidbody is fetched here if
            // needed.
            if (m_Rigidbody == null) m_Rigidbody = GetComponent<Rigidbody>();
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position + transform.up, transform.position + transform.up + m_Rigidbody.velocity);
            Gizmos.DrawRay(upperRay);
            Gizmos.DrawRay(centerRay);
        }

        /// <summary>
        /// Fixed time of the last ManualLateUpdate pass.
        /// </summary>
        float lastFixedTime;

        /// <summary>
        /// A dead character gets no movement processing; otherwise the last input stored by Move is
        /// replayed every physics step.
        /// </summary>
        void FixedUpdate()
        {
            if (_charLife.CurrentHealth <= 0)
            {
                return;
            }
            MovePrivate(mMove, mCrouch, mJump);
        }

        void LateUpdate()
        {
            // Runs ManualLateUpdate only once per physics step. At 120 fps with 50 Hz physics,
            // most frames skip it, and frames with several steps still run it once.
            if (Time.fixedTime > lastFixedTime)
            {
                lastFixedTime = Time.fixedTime;
                if (!m_ragdolThis.ragdolled)
                    ManualLateUpdate();
            }
            // Runs every frame so the carried object follows the animated hand, not just the
            // physics step.
            if (_objectInHand)
            {
                // When the pivot is a child, its local rotation is applied on top of the IK goal
                // rotation.
                if (_objectInHand.PivotPoint != _objectInHand.transform)
                {
                    Quaternion partRotation = m_Animator.GetIKRotation(_objectInHand.BodyPartForConnect);
                    _objectInHand.transform.rotation = partRotation;

                    _objectInHand.transform.rotation *= _objectInHand.PivotPoint.localRotation;  
                }
                else
                {
                    _objectInHand.transform.rotation = m_Animator.GetIKRotation(_objectInHand.BodyPartForConnect);                    
                }                

                Vector3 curConnectPartPos;
                // Only the RightHand goal maps to the right-hand bone; every other goal uses the
                // left hand.
                if (_objectInHand.BodyPartForConnect == AvatarIKGoal.RightHand)
                {
                    curConnectPartPos = m_Animator.GetBoneTransform(HumanBodyBones.RightHand).position;
                }
                else
                {
                    curConnectPartPos = m_Animator.GetBoneTransform(HumanBodyBones.LeftHand).position;
                }

                // Moves the object so its pivot lands on the hand. With hand (1,1,0), pivot
                // (1.2,1,0) and object (1.5,1,0), the object moves to (1.3,1,0).
                _objectInHand.transform.position = curConnectPartPos - _objectInHand.PivotPoint.position + _objectInHand.transform.position;
            }
        }

        private void OnDisable()
        {
            // Drops any object held through the pick-up controller so it is not left attached
            // while this component is disabled.
            if (_pickUpObjectController!=null && _pickUpObjectController.PickedObject != null)
            {
                _pickUpObjectController.GetDropped();
            }
        }        

        void OnDestroy()
        {
            // Stops weapon events from calling back into this destroyed component.
            if (currentWeapon)
            {
                currentWeapon.OnReloading -= ReloadHandler;
                currentWeapon.OnStaminaConsuming -= ConsumeStamina;
            }

            if (OnDestroyMainCharacter != null)
            {
                OnDestroyMainCharacter();
            }
        }

        void OnAnimatorIK()
        {
            // Foot placement only while grounded, not ragdolled and with no seat controller.
            if (_ikFootPlacer != null && m_IsGrounded && GetIsStandable() && SitInCarController == null)
            {
                _ikFootPlacer.OnAnimatorIK();
            }
        }

        /// <summary>
        /// Replaces default root motion. A kinematic body (seated or entering) moves the transform
        /// directly. A grounded dynamic body turns deltaPosition into velocity; when airborne,
        /// physics velocity is left alone.
        /// </summary>
        public void OnAnimatorMove()
        {
            // we implement this function to override the default root motion.
            // this allows us to modify the positional speed before it's applied.
            if (m_Rigidbody.isKinematic)
            {
                transform.position += m_Animator.deltaPosition;
                transform.rotation *= m_Animator.deltaRotation;

            }
            else if (m_IsGrounded && Time.fixedDeltaTime > 0)
            {
                // Example: a delta of 0.03 m with a multiplier of 1 over a 0.02 s step gives 1.5
                // m/s. The whole velocity is replaced, vertical included.
                Vector3 v = (m_Animator.deltaPosition * m_MoveSpeedMultiplier) / Time.fixedDeltaTime;

                m_Rigidbody.velocity = v;
            }
        }

        /// <summary>
        /// False only while RagdollHelper reports ragdolled.
        /// </summary>
        public bool GetIsStandable()
        {
            if (m_ragdolThis && m_ragdolThis.ragdolled)
            {
                return false;
            }
                
            return true;
        }

        /// <summary>
        /// Standing up is refused while the hierarchy has more than two Rigidbodies and the second
        /// one found still moves faster than 0.3 m/s. It is also refused within 2 s of the last
        /// knock-down.
        /// </summary>
        public void SetIsStandable(bool isSt)
        {
            if (isSt && m_ragdolThis.ragdolled && GetComponentsInChildren<Rigidbody>().Length > 2)
                if (GetComponentsInChildren<Rigidbody>()[1].velocity.magnitude > 0.3f)
                    return;

            // A knock-down records the time, costs 0.1 stamina and drops any carried object.
            if (!isSt)
            {
                lastTimeRagdoled = Time.time;
                staminaParam -= 0.1f;
                ObjectInHand = null;
            }
            else
            {
                if (Time.time < lastTimeRagdoled + 2)
                    return;
            }

            // The ragdoll flag is the inverse of standable and is written only when a
            // RagdollHelper exists.
            if (GetComponent<RagdollHelper>())
                GetComponent<RagdollHelper>().ragdolled = !isSt;
        }

        /// <summary>
        /// The shield in the arm is stowed without animation, then the next inventory weapon is
        /// equipped.
        /// </summary>
        public void TakeGun()
        {
            HideShield(false);
            NextWeapon();
        }

        private CharSitInCarController _sitInCarController;
        private CharPickingUpObject _pickUpObjectController;
        private ShieldController _shield;

        public CharSitInCarController SitInCarController
        {
            get
            {
                return _sitInCarController;
            }
        }

        public CharPickingUpObject PickUpObjectController
        {
            get
            {
                return _pickUpObjectController;
            }
        }

        /// <summary>
        /// A shield in the arm is thrown. A shield on the back goes to the arm after the weapon is
        /// swapped for noWeapon. Any other position does nothing. Searching includes inactive
        /// children.
        /// </summary>
        public void ThrowShield()
        {
            ShieldController sController = GetComponentInChildren<ShieldController>(true);
            
            if (sController == null)
            {
                return;
            }

            _shield = sController;

            switch (sController.ActualShieldPosition)
            {
                case ShieldController.ShieldPosition.inArm:
                    m_Animator.SetTrigger(_throwShield);
                    sController.ThrowShield();
                    break;
                case ShieldController.ShieldPosition.onBack:
                    m_Animator.SetTrigger(_takeShied);
                    TakeWeapon(Weapon.WeaponID.noWeapon);
                    sController.TakeShied(true);
                    break;
            }
            
        }

        /// <summary>
        /// Only a shield in the arm is affected, through TakeShied(false); withAnimation adds the
        /// TakeShield trigger.
        /// </summary>
        public void HideShield(bool withAnimation)
        {
            ShieldController sController = GetComponentInChildren<ShieldController>(true);

            if (sController == null)
            {
                return;
            }
            switch (sController.ActualShieldPosition)
            {
                case ShieldController.ShieldPosition.inArm:
                    if(withAnimation)
                        m_Animator.SetTrigger(_takeShied);

                    sController.TakeShied(false);
                    break;
                case ShieldController.ShieldPosition.onBack:
                    break;
                default:
                    break;
            }
            
        }

        /// <summary>
        /// Advances a pick-up request: null leaves either throw or just report the controller. A
        /// PickableObject either finishes a lift, replaces a cancelled controller, or becomes the
        /// new target. Returns null while something is carried by ObjectInHand or when obj has no
        /// PickableObject.
        /// </summary>
        public CharPickingUpObject PickUpObject(Transform obj)
        {
            if (ObjectInHand != null)
            {
                return null;
            }

            if (obj == null)
            {
                // A throw happens only from the holding state; in every other state, null just
                // returns the controller, which may be null.
                if (_pickUpObjectController != null && _pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.holding)
                {
                    _pickUpObjectController.ThrowObject();
                    m_Animator.SetTrigger(_throwObject);
                }

                return _pickUpObjectController;
            }

            PickableObject pObj = obj.GetComponentInChildren<PickableObject>();
            if (pObj != null)
            {
                if (_pickUpObjectController != null)
                {
                    switch (_pickUpObjectController.PickingUpState)
                    {
                        case CharPickingUpObject.PickingState.pickingUpCanseled:
                             Destroy(_pickUpObjectController);
                            break;
                        // In the lifting state the object goes into the right hand after the
                        // weapon is swapped for noWeapon. This path needs Camera.main to have a
                        // PickingUpObjectCamera on itself or a parent.
                        case CharPickingUpObject.PickingState.lifting:
                            {                                
                                if (obj.InverseTransformPoint(transform.position).x < 0)
                                {
                                    m_Animator.SetTrigger(_pickUpObject);
                                }
                                else
                                {
                                    m_Animator.SetTrigger(_pickUpObject);
                                }

                                TakeWeapon(Weapon.WeaponID.noWeapon);
                                _pickUpObjectController.GetPicked(m_Animator.GetBoneTransform(HumanBodyBones.RightHand));
                                Camera.main.GetComponentInParent<PickingUpObjectCamera>().enabled = true;

                                return _pickUpObjectController;
                            }                            
                    }
                }

                if (_pickUpObjectController == null)
                {
                    _pickUpObjectController = gameObject.AddComponent<CharPickingUpObject>();
                }

                // Any other state reuses the controller and just retargets it.
                _pickUpObjectController.CurrentObject = pObj;

                return _pickUpObjectController;
            }

            return null;
        }

        /// <summary>
        /// When re-enabled while seated, the forced enter trigger is fired again so the animator
        /// returns to the sitting pose.
        /// </summary>
        void OnEnable()
        {
            if (_sitInCarController != null)
            {
                if (_sitInCarController.CurState == CharSitInCarController.CharState.sitting)
                {
                    m_Animator.SetTrigger(_enterCarTriggerForced);
                }
            }
        }

        /// <summary>
        /// Advances seating in a car. A null car is an exit request, and forcedInit skips the
        /// animations. With a CarSeatsSystem, a cancelled controller is replaced, an entering one
        /// plays the side-specific enter animation, and otherwise the controller is created or
        /// retargeted. Returns null when the car has no seat system.
        /// </summary>
        public CharSitInCarController SitInCar(Transform car, bool forcedInit = false)
        {
            // Forced seating before Start has no valid trigger hash, so the car is stored for
            // Update to retry.
            if (_enterCarTriggerForced == 0 && forcedInit)
            {
                forcedSitInCarOnStart = car;
                return null;
            }

            if (car == null)
            {
                if (_sitInCarController != null)
                {
                    // A forced exit removes the controller at once and restores physics without
                    // waiting for an exit animation.
                    if(forcedInit)
                    {
                        Destroy(_sitInCarController);
                        m_Animator.SetTrigger(_exitCarTrigger);
                        SwitchPhysic(true);
                        return null;
                    }

                    if(_sitInCarController.CurState == CharSitInCarController.CharState.sitting)
                    {
                        _sitInCarController.Exit(false);
                        m_Animator.SetTrigger(_exitCarTrigger);
                    }

                    // Physics returns only once the controller reports that the exit is complete;
                    // callers keep calling with null to reach this point.
                    if (_sitInCarController.CurState == CharSitInCarController.CharState.exitComplited)
                        SwitchPhysic(true);
                }

                return _sitInCarController;
            }

            CarSeatsSystem seatCar = car.GetComponentInChildren<CarSeatsSystem>();
            if (seatCar != null)
            {
                if (_sitInCarController != null)
                {
                    switch (_sitInCarController.CurState)
                    {
                        case CharSitInCarController.CharState.cancel:
                            Destroy(_sitInCarController);
                            break;
                        case CharSitInCarController.CharState.entering:
                            {
                                // The side is chosen by the character's local x in car space: x
                                // −0.8 gives EnterInCar, and x 0.8 gives EnterInCarMirror.
                                if (car.InverseTransformPoint(transform.position).x < 0)
                                {
                                    m_Animator.SetTrigger(_enterCarTrigger);
                                }
                                else
                                {
                                    m_Animator.SetTrigger(_enterCarTriggerMirror);
                                }
                                                                
                                TakeWeapon(Weapon.WeaponID.noWeapon);
                                HideShield(false);
                                // Turns physics off so OnAnimatorMove moves the transform directly
                                // from the enter animation.
                                SwitchPhysic(false);

                                return _sitInCarController;
                            }
                    }
                }

                if (_sitInCarController == null)
                {
                    _sitInCarController = gameObject.AddComponent<CharSitInCarController>();
                }                

                _sitInCarController.CurrentCar = seatCar;

                // A forced entry jumps straight to sitting without the entering phase.
                if (forcedInit)
                {
                    m_Animator.SetTrigger(_enterCarTriggerForced);
                    _sitInCarController.CurState = CharSitInCarController.CharState.sitting;
                    TakeWeapon(Weapon.WeaponID.noWeapon);
                    HideShield(false);
                    SwitchPhysic(false);
                }

                return _sitInCarController;
            }

            return null;
        }

        /// <summary>
        /// Does nothing while ragdolled. Switching off makes the body kinematic and disables the
        /// capsule; switching on undoes both.
        /// </summary>
        private void SwitchPhysic(bool switchOn)
        {
            if (m_ragdolThis.ragdolled)
            {
                return;
            }

            if (switchOn)
            {
                m_Rigidbody.isKinematic = false;
                m_Capsule.enabled = true;
            }else
            {
                m_Rigidbody.isKinematic = true;
                m_Capsule.enabled = false;
            }
        }

        /// <summary>
        /// Type 0 clears the Attack bool. Type 1 sets it unless stamina is below 0.025 or the last
        /// animator layer is playing any clip. Every call, refused or unknown type included,
        /// restarts the combo timer.
        /// </summary>
        public void Attake(int type)
        {

            switch (type)
            {
                
                case 0:
                  m_Animator.SetBool(_hashAttack, false);
                    break;

                case 1:

                    float pow = 1f;
                    if (staminaParam - 0.025f * pow < 0 || m_Animator.GetCurrentAnimatorClipInfo(m_Animator.layerCount - 1).Length>0)
                    {
                        break;
                    }
                    
                 
               
                    m_Animator.SetBool(_hashAttack, true);

                    break;
               

            }
            resetComboTimer = 0;
        }

        /// <summary>
        /// Same as Attake but needs 0.075 stamina and marks the strike as super. A refusal returns
        /// without touching the Attack bool or the combo timer.
        /// </summary>
        public void SuperAttake(int type)
        {

            switch (type)
            {

                case 0:
                    m_Animator.SetBool(_hashAttack, false);
                    isSuperAttake = false;
                    break;

                case 1:

                    float pow = 3f;
                    if (staminaParam - 0.025f * pow < 0)
                        return;
                    m_Animator.SetBool(_hashAttack, true);
                    isSuperAttake = true;
                    break;
              


            }
        }

       
        /// <summary>
        /// Spends 0.025 stamina, or 0.075 when super, then casts a 1 m ray forward from 1 m above
        /// the pivot. The first returned hit whose root is not this character ends the search. Only
        /// a root with both a Rigidbody and CharLife is damaged and pushed.
        /// </summary>
        public void MakeUdar()
        {
            float pow = 1f;
            if (isSuperAttake)
                pow *= 3;
            staminaParam -= 0.025f * pow;
         


            foreach (RaycastHit hit in Physics.RaycastAll(_myTransform.position + Vector3.up, _myTransform.forward, 1))
            {
                if (hit.transform.root.GetInstanceID() != _myTransform.GetInstanceID())
                {
                    if (hit.transform.root.GetComponent<Rigidbody>() != null && hit.transform.root.GetInstanceID()!=_myTransform.GetInstanceID())
                    {
                        Transform borok = null;

                        if (hit.transform.root.GetComponent<CharLife>())
                        {
                            // Damage is 20 × strength × weapon factor × power. With strength 1, a
                            // knife (×3) and a super strike (×3), that is 180. Targets tagged
                            // Player get punshType 0, and all others get 0.2.
                            float koef = 1;
                            if (currentWeapon && currentWeapon.weaponID == Weapon.WeaponID.knife)
                                koef *= 3;
                            float punshType = 0.2f;
                            if (hit.transform.root.gameObject.CompareTag("Player"))
                                punshType = 0;
                            hit.transform.root.GetComponent<CharLife>().TakeDamage(20 * strangthParam * koef * pow, gameObject, punshType);
                            borok = hit.transform.root;
                        }

                        if (borok != null)
                        {
                            // Repeats the ray and pushes the first body part of the same target
                            // that has a Rigidbody, along forward plus up. With strength 1 and
                            // power 1, the force is 15000 × 0.5 = 7500 in the default force mode.
                            foreach (RaycastHit hit1 in Physics.RaycastAll(transform.position + Vector3.up, transform.forward, 1))
                            {

                                if (hit1.transform.root.GetInstanceID() == borok.GetInstanceID())
                                {
                                    if (hit1.rigidbody)
                                    {
                                        hit1.rigidbody.AddForce((_myTransform.forward + Vector3.up * 1).normalized * 15000f * (strangthParam / 2f) * pow);
                                        break;
                                    }
                                }

                            }
                        }


                    }


                    // Stops after the first foreign root even when it had no Rigidbody, so only
                    // one target is checked per strike.
                    break;
                }
            }

        }

        /// <summary>
        /// Raised at the end of each once-per-step ManualLateUpdate pass.
        /// </summary>
        public event Action charManualLateUpdateEvent;

        /// <summary>
        /// Post-animation work run once per physics step from LateUpdate.
        /// </summary>
        void ManualLateUpdate()
        {
            if (!m_ragdolThis.ragdolled)
            {
                // Aiming is neutral without a ranged weapon or while reloading.
                if (currentWeapon == null || !(currentWeapon is RangedWeapon) || currentWeapon.reloading)
                {
                    _aimController.ManualUpdate(Vector3.zero);
                }
                else
                {
                    _aimController.ManualUpdate(_aimTargetPosByFireSpot);
                    _aimTargetPosByFireSpot = (currentWeapon as RangedWeapon).InverseTransformPointByFireSpot(_aimTargetPos);
                }
            }
                

            // Doubles the capsule radius above 10 m/s (squared 100) and restores it below.
            if (m_Rigidbody.velocity.sqrMagnitude > 100f)
            {
                m_Capsule.radius = _capsuleColliderRadius*2f;
            }else
            {
                m_Capsule.radius = _capsuleColliderRadius;
            }

            if (canFly)
            {
            if (hips == null)
                hips = m_Animator.GetBoneTransform(HumanBodyBones.Hips);
                // During active flight, the hip pitch eases toward 90 − velAngle by a fraction dt
                // each pass. Level flight targets 90 degrees, and from 0 the first pass adds 1.8.
                // A 30 degree dive targets 120.
                if (!m_IsGrounded && isJumpPressed && !m_ragdolThis.ragdolled)
                {
                    _aimTargetPosByFireSpot = Vector3.zero;
                    rotHips = hips.rotation;
                    rotHipsNew = hips.rotation;
                    velAngle = Vector3.Angle(velocity, new Vector3(velocity.x, 0, velocity.z).normalized);
                    if (velocity.y < 0)
                        velAngle = -velAngle;
                    turnXInFly += (90f - velAngle - turnXInFly) * Time.fixedDeltaTime;
                }
                else
                {
                    // Without active flight, the pitch decays by 2% per 0.02 s pass.
                    velAngle = 0f;
                    turnXInFly -= turnXInFly * Time.fixedDeltaTime;
                }
                // Applied to the animated hips after animation, so it overrides that frame's pose
                // while airborne and not ragdolled.
                if (!m_IsGrounded && !m_ragdolThis.ragdolled)
                    m_Animator.GetBoneTransform(HumanBodyBones.Hips).Rotate(Vector3.right, turnXInFly, Space.Self);
            }
           

            // Weapons advance with fixedDeltaTime because this pass runs once per physics step.
            if (currentWeapon)
                currentWeapon.ManualUpdate(Time.fixedDeltaTime);


            if (charManualLateUpdateEvent != null)
                charManualLateUpdateEvent();
        }

        Quaternion rotHips;
        Quaternion rotHipsNew;

        private Transform hips;
        Vector3 mMove;
        bool mCrouch;
        bool mJump;
        bool mClimbing;

        /// <summary>
        /// Only stores the input; the next FixedUpdate applies it, and the values persist until the
        /// next call.
        /// </summary>
        public void Move(Vector3 move, bool crouch, bool jump)
        {
            mMove = move;
            mCrouch = crouch;
            mJump = jump;
            
        }
        
        /// <summary>
        /// One physics step of movement. The order matters: rotation restore, velocity estimate,
        /// stamina, climbing, turning, jump or flight, then the animator update.
        /// </summary>
        void MovePrivate(Vector3 move, bool crouch, bool jump)
        {
            // Movement is off while the seat controller has a vehicle; kinematic bodies also skip
            // unless they are ragdolled.
            if (_sitInCarController != null && _sitInCarController.Vehicle != null)
            {
                return;
            }

            if (m_Rigidbody.isKinematic && !m_ragdolThis.ragdolled)
                return;

            m_ragdolThis.ManualFixedUpdate();

            isJumpPressed = jump;

            // Restores the stored yaw before measuring and turning.
            _myTransform.rotation = prevRotationY;
            // Example: moving 0.1 m in a 0.02 s step gives 5 m/s.
            velocity = (_myTransform.position - last_pos) / Time.fixedDeltaTime;            
            last_pos = _myTransform.position;
            move = _myTransform.InverseTransformDirection(move);

            // Strong forward input tries to stand up, subject to SetIsStandable's speed and 2 s
            // guards.
            if (Mathf.Abs(move.z) > 0.2f)
                SetIsStandable(true);
            
            if (m_ragdolThis.ragdolled)
                move = Vector3.zero;
            
            // Regenerates 1% of the cap per second and drains 1% per second times forward input,
            // then clamps. Exhaustion causes a knock-down.
            staminaParam += Time.fixedDeltaTime * 0.01f * staminaMaxParam;


            staminaParam -= Time.fixedDeltaTime * 0.01f * Mathf.Abs(move.z);
            staminaParam = Mathf.Clamp(staminaParam, 0f, staminaMaxParam);
            if (staminaParam <= 0)
            {
                SetIsStandable(false);
                staminaParam = 0;
            }

            //climbing logic
            if (canClimbing)
            {
                // Cleared every step so climbing lasts only while the rays keep finding a wall.
                mClimbing = false;
                if (!m_IsGrounded)
                {
                    centerRay = new Ray(_myTransform.position + Vector3.up * centerRaycastHeight, _myTransform.forward);
                    // Only surfaces whose collider has no Rigidbody on itself or a parent are
                    // climbable, which excludes moving props and characters.
                    if (Physics.Raycast(centerRay, out climbingHit, climbRadius))
                    {
                        Rigidbody climbingObjRigidbody = climbingHit.collider.GetComponent<Rigidbody>() ?? climbingHit.collider.GetComponentInParent<Rigidbody>();
                        if (climbingObjRigidbody == null)
                        {
                            mClimbing = true;
                            m_Rigidbody.useGravity = false;
                            upperRay = new Ray(_myTransform.position + Vector3.up * upperRaycastHeight, _myTransform.forward);
                            // The upper ray hitting means more wall above, so climbing continues;
                            // a miss means the top is reached, and the character gets pushed up
                            // and over.
                            if (Physics.Raycast(upperRay, out upperClimbingHit, climbRadius))
                            {
                                HandleClimbingMovement(jump);
                            }
                            else
                            {
                                ClimbUp();

                            }
                        }
                    }
                    else
                    {
                        m_Rigidbody.useGravity = true;
                    }
                }

            }

            if (canFly)
            {
                CheckGroundStatus();
                // FlyMode is on when airborne with jump held and more than 0.1 stamina.
                m_Animator.SetBool(_hashFlyMode, !m_IsGrounded && jump != false && staminaParam > 0.1f);
                move = Vector3.ProjectOnPlane(move, m_GroundNormal);
                m_TurnAmount = move.x;
                m_ForwardAmount = move.z;
                if (!mClimbing)
                    ApplyExtraTurnRotation();

                // Flight thrust: a grounded start adds 5 m/s up. Each step adds 0.3 up, move.z up
                // and one forward as a velocity change, capped at 20 m/s, at a cost of 0.05
                // stamina per second. With move.z 1, that is 1.3 up plus 1 forward per step.
                if (jump && staminaParam > 0.1f)
                {
                    if (m_IsGrounded)
                        m_Rigidbody.AddForce(Vector3.up * 5f, ForceMode.VelocityChange);
                    m_Rigidbody.AddForce((Vector3.up*0.3f+Vector3.up * move.z + _myTransform.forward) * 1f, ForceMode.VelocityChange);
                    if (m_Rigidbody.velocity.magnitude> 20)
                        m_Rigidbody.velocity=  m_Rigidbody.velocity.normalized*20f;
                    staminaParam -= Time.fixedDeltaTime * 0.05f;
                }
            }
            else // generate ground speed 
            {
                CheckGroundStatus();
                move = Vector3.ProjectOnPlane(move, m_GroundNormal);
                m_TurnAmount = move.x;
                m_ForwardAmount = move.z;
                if (!mClimbing)
                    ApplyExtraTurnRotation();
                // control and velocity handling is different when grounded and airborne:
            }
            if (m_IsGrounded)
            {
                // With flight available and enough stamina, jump is spent on thrust above, so the
                // ground jump gets false.
                if (canFly)
                    if (staminaParam > 0.1f)
                        HandleGroundedMovement(crouch, false);
                    else
                        HandleGroundedMovement(crouch, jump);
                else
                    HandleGroundedMovement(crouch, jump);
                // Keeps the grounded facing, including the turn just applied, for the next step.
                prevRotationY = _myTransform.rotation;
            }
            else
            {
                HandleAirborneMovement();
            }

            UpdateAnimator(move);

        }

        /// <summary>
        /// Pushes the character over a ledge: an upward impulse now, then a forward one 0.3 s
        /// later.
        /// </summary>
        void ClimbUp()
        {
            m_Rigidbody.AddForce(transform.up * 50f, ForceMode.Impulse);
            // Invoke finds AddForce by its string name, so renaming that method breaks the delayed
            // push without a compile error.
            Invoke("AddForce", 0.3f);
           


        }

        void AddForce()
        {
            m_Rigidbody.AddForce(transform.forward * 50f, ForceMode.Impulse);
        }

        /// <summary>
        /// Если не используется
        /// </summary>
        /// <param name="crouch"></param>
        void ScaleCapsuleForCrouching(bool crouch)
        {
            if (m_IsGrounded && crouch != false)
            {
                if (m_Crouching) return;
                m_Capsule.height = m_Capsule.height;
                m_Capsule.center = m_Capsule.center;
                m_Crouching = true;
            }
            else
            {
                // Standing back up first sphere-casts upward over the standing height; on a hit
                // the character stays crouched.
                Ray crouchRay = new Ray(m_Rigidbody.position + Vector3.up * m_Capsule.radius * k_Half,
                    Vector3.up);
                float crouchRayLength = m_CapsuleHeight - m_Capsule.radius * k_Half;
                if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength,0))
                {
                    m_Crouching = true;
                    return;
                }
                // Restores the shape recorded after Awake's resize.
                m_Capsule.height = m_CapsuleHeight;
                m_Capsule.center = m_CapsuleCenter;
                m_Crouching = false;
            }
        }

        void PreventStandingInLowHeadroom()
        {
            // prevent standing up in crouch-only zones
            if (!m_Crouching)
            {
                // Casts a sphere of half the radius upward from just below the pivot, on layer 1
                // only. With radius 0.3, the sphere is 0.15 and the reach is 1.44 − 0.15 = 1.29.
                Ray crouchRay = new Ray(m_Rigidbody.position + Vector3.down * m_Capsule.radius * k_Half,
                    Vector3.up);
                float crouchRayLength = m_CapsuleHeight - m_Capsule.radius * k_Half;
                if (Physics.SphereCast(crouchRay, m_Capsule.radius * k_Half, crouchRayLength,1))
                {
                    m_Crouching = true;
                }
            }
        }
        
        /// <summary>
        /// Pushes weapon, movement, ground, climbing and jump-leg parameters, then sets the
        /// Animator speed. SetCurrentWeapon calls this with zero move, which also resets the speed
        /// to 1.
        /// </summary>
        void UpdateAnimator(Vector3 move)
        {
            // update the animator parameters
            if (currentWeapon!=null)
            {
                m_Animator.SetFloat(_hashWeaponID, (float)currentWeapon.weaponID);
 
                if (currentWeapon.reloading == true)
                {
                    m_Animator.SetBool(_hashReload, true);
                }
                else
                {
                    m_Animator.SetBool(_hashReload, false);
                }
            }

            // Forward is damped over 0.1 s. Turn is sent only when forward lies within ±0.1;
            // otherwise it is damped to 0, so turn animation plays only when nearly stationary.
            m_Animator.SetFloat(_hashForward, m_ForwardAmount, 0.1f, Time.fixedDeltaTime);
            if(m_ForwardAmount<0.1f && m_ForwardAmount >-0.1f)
                m_Animator.SetFloat(_hashTurn, m_TurnAmount, 0.1f, Time.fixedDeltaTime);
            else
                m_Animator.SetFloat(_hashTurn, 0f, 0.1f, Time.fixedDeltaTime);
            m_Animator.SetBool(_hashCrouch, false);
            m_Animator.SetBool(_hashOnGround, m_IsGrounded);
            m_Animator.SetBool(_hashClimbing, mClimbing);
            if (!m_IsGrounded)
            {
                m_Animator.SetFloat(_hashJump, m_Rigidbody.velocity.y);
            }

            // calculate which leg is behind, so as to leave that leg trailing in the jump animation
            // (This code is reliant on the specific run cycle offset in our animations,
            // and assumes one leg passes the other at the normalized clip times of 0.0 and 0.5)
            float runCycle =
                Mathf.Repeat(
                    m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime + m_RunCycleLegOffset, 1);
            // With a normalized time of 0.4 and the 0.2 offset, runCycle is 0.6, so jumpLeg is
            // −forward; a cycle below 0.5 gives +forward.
            float jumpLeg = (runCycle < k_Half ? 1 : -1) * m_ForwardAmount;
            if (m_IsGrounded)
                m_Animator.SetFloat(_hashJumpLeg, jumpLeg);

            // the anim speed multiplier allows the overall speed of walking/running to be tweaked in the inspector,
            // which affects the movement speed because of the root motion.
            if (m_IsGrounded && move.magnitude > 0)
            {
                m_Animator.speed = m_AnimSpeedMultiplier;
            }
            else
            {
                m_Animator.speed = 1;
            }

            // While climbing in the Climbing state on layer 0, with layer 1 idle in New State,
            // playback speed follows input. Zero input freezes the pose.
            if (mClimbing)
                if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName("Climbing"))
                    if (m_Animator.GetCurrentAnimatorStateInfo(1).IsName("New State"))
                        m_Animator.speed = move.magnitude * climbSpeed;
            if (climbingUp)
                m_Animator.speed = 1;
        }

        /// <summary>
        /// Skipped when grounded or in active flight with stamina. Otherwise it adds only the
        /// gravity above normal and picks the ground-check distance by vertical direction.
        /// </summary>
        void HandleAirborneMovement()
        {
            // if airborne and stamina low - pull the character down            
            if (m_IsGrounded || (canFly && isJumpPressed && staminaParam > 0))
                return;
            // apply extra gravity from multiplier:
            Vector3 extraGravityForce = (Physics.gravity*m_GravityMultiplier) - Physics.gravity;
            m_Rigidbody.AddForce(extraGravityForce);
            m_GroundCheckDistance = m_Rigidbody.velocity.y < 0 ? m_OrigGroundCheckDistance : 0.01f;
        }

        /// <summary>
        /// A jump needs jump without crouch and layer 0 in the Grounded state.
        /// </summary>
        void HandleGroundedMovement(bool crouch, bool jump)
        {
            // check whether conditions are right to allow a jump:
            if (jump && !crouch)
            {
                if (m_Animator.GetCurrentAnimatorStateInfo(0).IsName(grounded))
                {
                    // The upward velocity is set directly, keeping the horizontal part.
                    m_Rigidbody.velocity = new Vector3(m_Rigidbody.velocity.x, m_JumpPower * strangthParam, m_Rigidbody.velocity.z);
                    // Clearing grounded and root motion here stops OnAnimatorMove from replacing
                    // the jump velocity with root-motion velocity.
                    m_IsGrounded = false;
                    m_Animator.applyRootMotion = false;

                    m_GroundCheckDistance = 0.1f;
                }
                // jump!
            }
        }

        RaycastHit climbingHit;
        RaycastHit upperClimbingHit;
        Ray upperRay;
        Ray centerRay;

        /// <summary>
        /// Keeps the character at the wall and moves it along it. Forward input becomes vertical
        /// motion, and any non-zero input gives full climbing speed.
        /// </summary>
        void HandleClimbingMovement(bool jump)
        {
            // Places the body 0.7 × climbRadius off the hit point along the wall normal, lowered
            // by the centre ray height so that ray stays level with the hit.
            if (Vector3.Dot(centerRay.direction, climbingHit.normal) > -1)
                transform.position = climbingHit.point + climbingHit.normal * climbRadius * 0.7f - transform.up * centerRaycastHeight;
            HideShield(false);
            Vector3 moveVelocity = transform.InverseTransformDirection(mMove);
            // Local forward input is remapped to up and depth is dropped, so pushing forward
            // climbs and pulling back descends.
            moveVelocity.y = moveVelocity.z;
            moveVelocity.z = 0;

            moveVelocity = transform.TransformDirection(moveVelocity);
            // Normalizing makes speed independent of stick amount: 3 × climbSpeed m/s, or zero
            // when there is no input.
            m_Rigidbody.velocity = moveVelocity.normalized * 3f * climbSpeed;

            // Faces the hit point at the character's own height so the body stays upright.
            Vector3 climbingHitPoint = new Vector3(climbingHit.point.x, _myTransform.position.y, climbingHit.point.z);
            _myTransform.LookAt(climbingHitPoint);
            prevRotationY = transform.rotation;

            // Jumping while moving down mirrors the facing off the wall, kicks away with a 200
            // impulse and ends climbing.
            if (jump && moveVelocity.y < 0)
            {
                _myTransform.LookAt(_myTransform.position + Vector3.Reflect(_myTransform.forward, climbingHit.normal));
                m_Rigidbody.AddForce((transform.up + transform.forward) * 200f, ForceMode.Impulse);

                mClimbing = false;
            }
        }

        /// <summary>
        /// Adds yaw on top of animation turning. The speed is blended between stationary and moving
        /// by forward amount, clamped by Lerp to 0..1.
        /// </summary>
        void ApplyExtraTurnRotation()
        {
            // help the character turn faster (this is in addition to root rotation in the animation)
            float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);
            // In flight above 3 m/s, the character orbits a point 1.5 m ahead along its velocity,
            // so it banks around that point instead of spinning in place.
            if (canFly && !m_IsGrounded && velocity.magnitude > 3)
                _myTransform.RotateAround(_myTransform.position + velocity.normalized * 1.5f, Vector3.up, m_TurnAmount * m_FlyTurnSpeed * Time.fixedDeltaTime);
            else
            _myTransform.Rotate(0, m_TurnAmount * turnSpeed * Time.fixedDeltaTime, 0);

            prevRotationY = _myTransform.rotation;
        }

        /// <summary>
        /// External yaw request, applied only when grounded and not ragdolled, and stored so the
        /// next MovePrivate keeps it.
        /// </summary>
        public void Rotate(float angle)
        {
            if (!m_IsGrounded || m_ragdolThis.ragdolled)
                return;
            float turnSpeed = Mathf.Lerp(m_StationaryTurnSpeed, m_MovingTurnSpeed, m_ForwardAmount);

            _myTransform.Rotate(0, angle * turnSpeed * Time.fixedDeltaTime, 0);
            prevRotationY = _myTransform.rotation;
        }

        private float distToGround;

        private float smoothTurnAmount;

        /// <summary>
        /// Probes down from 1 m above the pivot, sets grounded, ground normal and root motion, and
        /// pulls a grounded character onto the hit point. Skipped while ragdolled.
        /// </summary>
        void CheckGroundStatus()
        {
            if (m_ragdolThis.ragdolled)
                return;

            RaycastHit hitInfo;
            hitInfo = new RaycastHit();

            float dist = 1.2f;
            float raydist = 0.35f;

            // The range depends on vertical speed: normal 1.2 m with a 0.35 threshold, falling
            // below −10 m/s gives 3.6 m and 1.75, and rising gives 1 m.
            if (velocity.y < -10)
            {
                dist *= 3;
                raydist *= 5;
            }
            else if (velocity.y > 0)
            {
                dist = 1f;
            }

            if(groundMask == -1)
                           groundMask = LayerMask.GetMask("Default", "Vehicles");
            // distToGround is the height of the pivot above the hit. A hit at 1.2 m gives 0.2,
            // which is below 0.35, so the character counts as grounded.
            if (Physics.Raycast(transform.position + Vector3.up, Vector3.down, out hitInfo, dist, groundMask))
                distToGround = hitInfo.distance - 1;
            else
                distToGround = raydist;

            if (distToGround < raydist)
            {
                m_GroundNormal = hitInfo.normal;
                m_IsGrounded = true;
                m_Animator.applyRootMotion = true;

            }
            else
            {
                m_IsGrounded = false;
                m_GroundNormal = Vector3.up;
                m_Animator.applyRootMotion = false;
            }

            // Snaps toward the hit point at 3 × speed m/s, with speed clamped to 1..1000. Standing
            // still gives 0.06 m per 0.02 s step. The ray is vertical, so only height changes.
            if (m_IsGrounded && distToGround != 0)
            {
                _myTransform.position = Vector3.MoveTowards(_myTransform.position, hitInfo.point, Time.fixedDeltaTime * 3f * Mathf.Clamp((velocity.magnitude), 1, 1000));
            }
        }


        /// <summary>
        /// Смена оружия
        /// </summary>
        public void NextWeapon()
        {
            Weapon nW = m_Inventory.NextWeapon(currentWeapon.weaponID);
            SetCurrentWeapon(nW);
        }

        public Weapon GetNextWeaponType()
        {
            return m_Inventory.NextWeapon(currentWeapon.weaponID);
        }

        /// <summary>
        /// Does nothing without an Inventory. SetCurrentWeapon still ignores the result while an
        /// object is carried.
        /// </summary>
        public void TakeWeapon(Weapon.WeaponID weaponID)
        {
            if (m_Inventory)
            {
                Weapon wep = m_Inventory.GiveWeapon(weaponID);
                SetCurrentWeapon(wep);
            }
        }

        /// <summary>
        /// Replaces the held weapon with a fresh clone. The old one's ammo goes back to the
        /// Inventory before it is destroyed, and the new one loads up to its maximum from the
        /// Inventory.
        /// </summary>
        private void SetCurrentWeapon(Weapon weapon)
        {
            if (_objectInHand)
            {
                return;
            }

            if (weapon == null)
            {
                return;
            }

            //Взял старое оружие
            if (currentWeapon != null)
            {
                    m_Inventory.AddBullets(currentWeapon.weaponID, currentWeapon.WeaponAmmo);
                    currentWeapon.OnReloading -= ReloadHandler; 
                    Destroy(currentWeapon.gameObject);

            }

            GameObject weaponGO = GameObject.Instantiate(weapon.gameObject);
            currentWeapon = weaponGO.GetComponent<Weapon>();
            currentWeapon.OnReloading += ReloadHandler;
            currentWeapon.OnStaminaConsuming += ConsumeStamina;
            // The weapon sits exactly at the bone origin and orientation.
            currentWeapon.transform.SetParent(boneForWeapons);

            currentWeapon.transform.localPosition = Vector3.zero;
            currentWeapon.transform.localRotation = new Quaternion();


            int ammo = m_Inventory.TakeBullets(currentWeapon.weaponID, currentWeapon.maxWeaponAmmo);
            currentWeapon.WeaponAmmo = ammo;

            UpdateAnimator(Vector3.zero);

        }

        private void ConsumeStamina()
        {
            // Not clamped here; the next MovePrivate clamps stamina to its range.
            staminaParam -= currentWeapon.staminaConsuming;
        }

        private void ReloadHandler()
        {
            StartCoroutine(ReloadWeapon());
        }

        /// <summary>
        /// Flags both this character and the weapon as reloading for the weapon's reload time, then
        /// refills from the Inventory. While the flag is set, aiming is neutral.
        /// </summary>
        public IEnumerator ReloadWeapon()
        {

            reloading = true;
            currentWeapon.reloading = true;
            yield return new WaitForSeconds(currentWeapon.reloadingTime);
            int ammo = m_Inventory.TakeBullets(currentWeapon.weaponID, currentWeapon.maxWeaponAmmo);
            currentWeapon.WeaponAmmo = ammo;
            reloading = false;
            currentWeapon.reloading = false;
        }

        /// <summary>
        /// Does nothing while carrying. Unarmed or melee attacks go through the animation path;
        /// ranged weapons fire with the character's strength. A current weapon must exist.
        /// </summary>
        public void Attake()
        {
            if (_objectInHand)
            {
                return;
            }

            if (currentWeapon.weaponID == Weapon.WeaponID.noWeapon || currentWeapon is MeeleeWeapon)
            {
                Attake(1);
            }
            else
            {
                currentWeapon.StartAttack(strangthParam);
                m_Animator.SetBool(_hashAttack, true);
            }
		}

        /// <summary>
        /// Only noWeapon goes through Attake(0); every other weapon, melee included, gets
        /// StopAttack and a cleared Attack bool.
        /// </summary>
        public void StopAttake()
        {
            if (currentWeapon.weaponID == Weapon.WeaponID.noWeapon)
            {
                Attake(0);
            }else
            {
                currentWeapon.StopAttack();
                m_Animator.SetBool(_hashAttack, false);
            }
        }

        /// <summary>
        /// Обновление анимаций
        /// </summary>
        private void UpdateAnimatorStringToHash()
        {
            _hashAttack = Animator.StringToHash("Attack");
            _hashJumpLeg = Animator.StringToHash("JumpLeg");
            _hashJump = Animator.StringToHash("Jump");
            _hashCrouch = Animator.StringToHash("Crouch");
            _hashOnGround = Animator.StringToHash("OnGround");
            _hashTurn = Animator.StringToHash("Turn");
            _hashForward = Animator.StringToHash("Forward");
            _hashReload = Animator.StringToHash("Reload");
            _hashWeaponID = Animator.StringToHash("WeaponID");
            _hashFlyMode = Animator.StringToHash("FlyMode");
            _hashClimbing = Animator.StringToHash("Climbing");
            _enterCarTrigger = Animator.StringToHash("EnterInCar");
            _enterCarTriggerMirror = Animator.StringToHash("EnterInCarMirror");
            _enterCarTriggerForced = Animator.StringToHash("EnterInCarForced");
            _exitCarTrigger = Animator.StringToHash("ExitFromCar");
            _pickUpObject = Animator.StringToHash("PickUpObject");
            _throwObject = Animator.StringToHash("ThrowObject");
            _pickedUpObject = Animator.StringToHash("PickedUpObject");
            _throwShield = Animator.StringToHash("ThrowShield");
            _takeShied = Animator.StringToHash("TakeShield");
            _hashKickingLeftLeg = Animator.StringToHash("KickingLeftLeg");
            _hashKickingRightLeg = Animator.StringToHash("KickingRightLeg");
            _hashBackward = Animator.StringToHash("Backward");
            _hashStepLeft = Animator.StringToHash("StepLeft");
            _hashStepRight = Animator.StringToHash("StepRight");
            _hashFightingMultiplier = Animator.StringToHash("FightingMultiplier");
            _hashCarrying = Animator.StringToHash("Carrying");
            _hashResetAttack = Animator.StringToHash("ResetAttack");
        }

        /// <summary>
        /// Needs an AICharacter on this object, and acts only when a MagicAttack child and an
        /// attack target both exist.
        /// </summary>
        void OnCreateMagicBall()
        {
            Transform target = GetComponent<AICharacter>().AttackTarget;
            MagicAttack magAttack = GetComponentInChildren<MagicAttack>();
            if (magAttack && target)
                magAttack.OnCreateMagicBall();
        }

        /// <summary>
        /// Passes the target's CharLife, which may be null if the target has none.
        /// </summary>
        void OnThrowMagicBall()
        {
            Transform target = GetComponent<AICharacter>().AttackTarget;
            if (target == null)
                return;
            MagicAttack magAttack = GetComponentInChildren<MagicAttack>();
            if (magAttack)
                magAttack.OnThrowMagicBall(target.GetComponent<CharLife>());
        }

        /// <summary>
        /// Clears queued move triggers so they do not fire after a knock-down.
        /// </summary>
        public void ResetAnimationWithRagDolled()
        {
            m_Animator.ResetTrigger(_hashKickingLeftLeg);
            m_Animator.ResetTrigger(_hashKickingRightLeg);
            m_Animator.ResetTrigger(_hashBackward);
            m_Animator.ResetTrigger(_hashStepLeft);
            m_Animator.ResetTrigger(_hashStepRight);
        }

        public void KickingLeftLeg()
        {
            m_Animator.SetTrigger(_hashKickingLeftLeg);
        }

        public void KickingRightLeg()
        {
            m_Animator.SetTrigger(_hashKickingRightLeg);
        }

        public void Backward()
        {
            m_Animator.SetTrigger(_hashBackward);
        }

        public void StepLeft()
        {
            m_Animator.SetTrigger(_hashStepLeft);
        }

        public void StepRight()
        {
            m_Animator.SetTrigger(_hashStepRight);
        }

        /// <summary>
        /// When this character, upright and allowed to push, touches another character that is
        /// ragdolled and pushable, a large enough sum of this character's child Rigidbody
        /// velocities knocks this character down too.
        /// </summary>
        private void OnCollisionEnter(Collision collision)
        {
            Transform hitObj = collision.transform.root;

            // Contacts with this character's own parts are ignored.
            if (hitObj == transform)
            {
                return;
            }

            //Если персонаж лежит, то не толкаем
            if (!GetComponent<RagdollHelper>() || GetComponent<RagdollHelper>().ragdolled || !GetComponent<RagdollHelper>().AccessPushNPC())
            {
                return;
            }            

            GTAThirdPersonCharacter charContr = hitObj.GetComponent<GTAThirdPersonCharacter>();
            if (charContr)
            {
                if (charContr.GetComponent<RagdollHelper>() && charContr.GetComponent<RagdollHelper>().ragdolled && charContr.GetComponent<RagdollHelper>().AccessPushNPC())
                {
                    // Sums every child Rigidbody's velocity. Three bodies each at 0.4 m/s along x
                    // give 1.2, which exceeds a threshold of 1 on that axis.
                    Vector3 velositySumm = GetSummVeolocity();

                    testRagdole = velositySumm;

                    if (Math.Abs(velositySumm.x) > _forceRagdolled || Math.Abs(velositySumm.y) > _forceRagdolled || Math.Abs(velositySumm.z) > _forceRagdolled)
                    {
                        SetIsStandable(false);
                        ResetAnimationWithRagDolled();
                    }
                }
            }
        }

        /// <summary>
        /// Last velocity sum computed in OnCollisionEnter, kept visible for inspection.
        /// </summary>
        public Vector3 testRagdole;

        private Vector3 GetSummVeolocity()
        {
            Vector3 res = Vector3.zero;

            Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>();
            foreach (var item in rbs)
            {
                res += item.velocity;
            }

            return res;
        }

        /// <summary>
        /// Per-axis limit on the summed velocity; any single component above it triggers the
        /// knock-down.
        /// </summary>
        [SerializeField]
        private float _forceRagdolled = 1;
    }
}
