/*
 * Turns player input into actions of a GTAThirdPersonCharacter. Update handles button presses:
 * entering or leaving cars, picking up or dropping objects, throwing the shield, jumping,
 * attacking and switching weapons. It also refreshes the aim point. FixedUpdate maps the movement
 * axes to one of three modes: vehicle steering and throttle/brake, movement while carrying an
 * object, or camera-relative walking. Ranged weapons aim either at an auto-selected
 * TargetableObject with a clear line or at a camera raycast point. Melee attacks choose the
 * nearest character within 4 units in front, and while the player is idle the character rotates
 * toward it. The static inst exposes the instance that woke last.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using VehicleBehaviour;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class GTAThirdPersonUserControl : MonoBehaviour
    {
        private GTAThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
        private Transform m_Cam;                  // A reference to the main camera in the scenes transform
        private Vector3 m_CamForward;             // The current forward direction of the camera
        private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
        private bool m_Jump;
        private CharPickingUpObject _pickUpObjectController;
        private ShieldController _shieldController;

        /// <summary>
        /// Accumulates frame time. Each time it exceeds interval seconds, last_pos is resampled
        /// from the current position.
        /// </summary>
        private float t1;
        private Vector3 last_pos;

        private const string _jump = "Jump";
        private const string _fire1 = "Fire1";
        private const string _nextWeapon = "NextWeapon";
        private const string _horizontal = "Horizontal";
        private const string _vertical = "Vertical";
        private const string _mouseX = "Mouse X";
        private const string _enterBtn = "Submit";
        private const string _pickUpObjectBtn = "PickUpObject";
        private const string _throwShieldBtn = "ThrowShield";
        public static GTAThirdPersonUserControl inst;

        private int groundMask;
        /// <summary>
        /// The current auto-aim target. Candidates are rescanned at most once per
        /// _aimAutoSearchInterval, and the target is dropped as soon as AimAutoCheckWalls rejects
        /// it.
        /// </summary>
        private TargetableObject _aimAutoTarget;
        private float _aimAutoNextSearchTime;
        private const float _aimAutoSearchInterval = 1f;
        /// <summary>
        /// Minimum z of the normalized local direction for auto-aim. This is a cone of about 37
        /// degrees either side of the character's forward.
        /// </summary>
        private const float _aimAutoNormalZLimit = 0.8f;

        private bool _fightingMode;
        private Transform _targetFightingMode;
        private GTAThirdPersonCharacter _targetFightingModeTPC;

        private float interval = 1f;

        private void Awake()
        {
            // Each Awake overwrites the static reference, so with several instances the last one
            // to wake wins.
            inst = this;
        }

        private void Start ()
        {
            if (Camera.main != null)
                m_Cam = Camera.main.transform;
            else
                Debug.LogWarning(
                    "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");

            m_Character = GetComponent<GTAThirdPersonCharacter>();
            // The 1.6 fighting speed multiplier is set only on a component added here, never on
            // one already present.
            if (m_Character == null)
            {
                m_Character = gameObject.AddComponent<GTAThirdPersonCharacter>();
                m_Character.FightingSpeedMultiplier = 1.6f;
            }
            last_pos = Vector3.zero;
        }
        void OnEnable ()
        {
            last_pos = Vector3.zero;
        }
        void OnDisable()
        {
        }

        private void OnPressCarEnterBtn()
        {
            // A non-null SitInCarController means the character is already in or entering a car.
            // The button then acts only in the sitting state, calling SitInCar with null.
            if (m_Character.SitInCarController != null)
            {
                if(m_Character.SitInCarController.CurState == CharSitInCarController.CharState.sitting)
                    m_Character.SitInCar(null, false);
            }else
            {
                // Entry needs a car within 3.5 units that moves slower than 1 unit per second and
                // has a CarSeatsSystem somewhere under its root.
                Transform nearestCar = RCC_CarControllerV3.CompareDistanceToCar(transform.position, 3.5f);
                if (nearestCar)
                {
                    if(nearestCar.GetComponentInParent<Rigidbody>().velocity.magnitude < 1f &&
                        nearestCar.transform.root.GetComponentInChildren<CarSeatsSystem>())
                        m_Character.SitInCar(nearestCar.transform.root, false);
                }
            }
        }

        private void OnPressThrowShieldBtn()
        {
            m_Character.ThrowShield();
        }

        private void OnPressPickUpObjectBtn()
        {
            // A stored controller means an object is being handled. Pressing again while holding
            // calls PickUpObject with null.
            if (_pickUpObjectController != null)
            {
                if(_pickUpObjectController.PickingUpState==CharPickingUpObject.PickingState.holding)
                    m_Character.PickUpObject(null);
            }else
            {
                Transform nearestObj = PickableObject.CompareDistanceToPickableObjects(transform.position, 3.5f);
                if (nearestObj)
                {
                    // The returned controller is kept, and FixedUpdate uses it to switch to
                    // carrying movement.
                    if(nearestObj.GetComponentInParent<Rigidbody>().velocity.magnitude < 1f)
                        _pickUpObjectController = m_Character.PickUpObject(nearestObj);
                }
            }
        }

        void Update()
        {
            UpdateAimTargetPos();
            t1+=Time.deltaTime;
            if(t1 > interval)
            {
                t1 = 0f;
                if (last_pos != Vector3.zero)
                    last_pos = transform.position;
                else
                    last_pos = transform.position;        
            }


            if (CrossPlatformInputManager.GetButtonDown(_enterBtn))
            {
                OnPressCarEnterBtn();
            }
            if (CrossPlatformInputManager.GetButtonDown(_pickUpObjectBtn))
            {
                OnPressPickUpObjectBtn();
            }
            if (CrossPlatformInputManager.GetButtonDown(_throwShieldBtn))
            {
                OnPressThrowShieldBtn();
            }

            // A jump starts only when the character is not ragdolled and has stamina above 0.05.
            // It stays requested until the button is released or stamina drops below 0.05, and
            // every FixedUpdate step passes it to Move.
            if (CrossPlatformInputManager.GetButtonDown(_jump) && !GetComponent<RagdollHelper>().ragdolled && m_Character.staminaParam > 0.05)
            {
                m_Jump = true;
            }
            if(m_Character.staminaParam < 0.05)
            {
                m_Jump = false;
            }
            if(CrossPlatformInputManager.GetButtonUp(_jump))
            {
                m_Jump = false;
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                // E toggles the character's standable flag.
                m_Character.SetIsStandable(!m_Character.GetIsStandable());
            }

            if (CrossPlatformInputManager.GetButtonDown(_fire1))
            {
                // Fire1 attacks only while nothing is handled. Otherwise it acts as the pick-up
                // button, for example dropping a held object.
                if (_pickUpObjectController == null)
                {
                    m_Character.Attake();
                    // Every attack press also reselects the melee fighting target.
                    SearchTargetFightingMode();
                } else
                    OnPressPickUpObjectBtn();
            }
            if (CrossPlatformInputManager.GetButtonUp(_fire1))
            {
                m_Character.StopAttake();
            }

            if(CrossPlatformInputManager.GetButtonDown(_nextWeapon))
            {
                NextWeapon();
            }
            if (Input.GetKeyDown(KeyCode.M))
            {
                // M adds 5000 gold through AchievementsManager.
                AchievementsManager.AddGold(5000);
            }
        }

        // Fixed update is called in sync with physics
        private void FixedUpdate()
        {
            // read inputs
            float h = 0;
            h = CrossPlatformInputManager.GetAxis(_horizontal);
            float v = CrossPlatformInputManager.GetAxis(_vertical);
            bool crouch = false;

            // calculate move direction to pass to character
            if (m_Character.SitInCarController != null)
            {
                // Vertical input while still getting in cancels entry by destroying the sit
                // controller. Unity defers the destruction, so the next check can still see the
                // controller during this step.
                if (v != 0 && m_Character.SitInCarController.CurState == CharSitInCarController.CharState.gettingIn) Destroy(m_Character.SitInCarController);
                if (m_Character.SitInCarController && m_Character.SitInCarController.Vehicle)
                {
                    m_Character.SitInCarController.Vehicle.HorizontalAxis = h;
                    // Only positive vertical input is throttle. Zero or negative input becomes
                    // brake: v = -0.6 gives VerticalAxis 0 and BrakeAxis 0.6.
                    if (v > 0)
                    {
                        m_Character.SitInCarController.Vehicle.VerticalAxis = v;
                        m_Character.SitInCarController.Vehicle.BrakeAxis = 0f;
                    }
                    else
                    {
                        m_Character.SitInCarController.Vehicle.VerticalAxis = 0f;
                        m_Character.SitInCarController.Vehicle.BrakeAxis = -v;
                    }
                }
                // In a car, movement goes to the vehicle and the character gets no Move call.
                return;
            } else if (_pickUpObjectController != null)
            {
                // Moving while still reaching for an object that has no PickedObject cancels the
                // pickup.
                if (v != 0 && _pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.gettingBy && 
                    _pickUpObjectController.PickedObject == null) Destroy(_pickUpObjectController);
                // Only the holding state moves the character. In other states this step ends
                // without a Move call.
                if (_pickUpObjectController.PickingUpState == CharPickingUpObject.PickingState.holding)
                {
                    m_Move = v * transform.forward + h * transform.right;                
                    if(!m_Character.IsClimbing && !m_Character.IsFlying)
                    {
                        m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                        m_Move = v*m_CamForward + h*m_Cam.right;
                    }

                    // pass all parameters to the character control script
                    m_Character.Move(m_Move, crouch, m_Jump);
                }
                return;
            }

            // Backing away drops the melee target, so TurnToFightingTarget stops rotating toward
            // it.
            if (v < 0) _targetFightingMode = null;

            h = Mathf.Clamp(h, -1f, 1f);
            // The character turns toward the fighting target only when both axes are under 0.1,
            // that is, when the player gives no movement input.
            if (Mathf.Abs(h) < 0.1f && Mathf.Abs(v) < 0.1f)
                m_Character.Rotate(TurnToFightingTarget());

            // Movement starts out relative to the character. Unless the character is climbing or
            // flying, it is replaced by camera-relative movement flattened onto the ground. A
            // camera forward of (0, -0.6, 0.8) scales to (0, 0, 0.8) and normalizes to (0, 0, 1).
            m_Move = v*transform.forward + h*transform.right;                
            if(!m_Character.IsClimbing && !m_Character.IsFlying)
            {
                m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
                m_Move = v*m_CamForward + h*m_Cam.right;
            }

            // pass all parameters to the character control script
            m_Character.Move(m_Move, crouch, m_Jump);
        }

        public void NextWeapon()
        {
            m_Character.TakeGun();
        }

        void UpdateAimTargetPos()
        {
            // Aiming applies only with an active ranged weapon. Otherwise the auto target is
            // cleared and AimTargetPos is left unchanged.
            if (!(m_Character.currentWeapon) || !(m_Character.currentWeapon is RangedWeapon) || !m_Character.isActiveAndEnabled)
            {
                _aimAutoTarget = null;
                return;
            }

            // A usable auto target has already set AimTargetPos, so the camera raycast is skipped.
            if (AimAutoSearchTarget())
                return;

            if (groundMask == -1) groundMask = LayerMask.GetMask("Default", "Vehicles", "Water");
            RaycastHit hit;
            Transform camReference = Camera.main.transform;
            // The ray starts 3 units ahead of the camera and reaches 100 units. With no hit, the
            // aim point is placed 1000 units along the camera's forward.
            if (Physics.Raycast(camReference.position + camReference.forward*3f, camReference.forward, out hit, 100f))
                m_Character.AimTargetPos = hit.point;
            else
                m_Character.AimTargetPos = camReference.position + camReference.forward * 1000f;

        }
        public Transform BattleTarget
        {
            get
            {
                if (_aimAutoTarget != null)
                    return _aimAutoTarget.transform;
                return null;
            }
        }
        private bool AimAutoSearchTarget()
        {
            // AimAutoCheckWalls returns true when a target is unusable. A clear candidate replaces
            // the current target only if it is closer. The current target stays in the comparison,
            // so the result is the nearest of it and every clear candidate.
            if (Time.time > _aimAutoNextSearchTime)
            {
                TargetableObject[] targetsWithoutWalls = FindObjectsOfType<TargetableObject>();
                foreach (TargetableObject tradeThing in targetsWithoutWalls)
                {
                    if (!AimAutoCheckWalls(tradeThing.transform))
                        if (_aimAutoTarget == null)
                            _aimAutoTarget = tradeThing;
                        else if(Vector3.Distance(transform.position, _aimAutoTarget.transform.position) 
                            > Vector3.Distance(transform.position, tradeThing.transform.position))
                            _aimAutoTarget = tradeThing;
                }
                _aimAutoNextSearchTime = Time.time + _aimAutoSearchInterval;
            }
            // Runs every frame, so a target that moves behind a wall or leaves the cone between
            // scans is dropped at once.
            if(_aimAutoTarget != null && AimAutoCheckWalls(_aimAutoTarget.transform))
                _aimAutoTarget = null;

            if (_aimAutoTarget != null)
            {
                m_Character.AimTargetPos = _aimAutoTarget.transform.position;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns false, meaning usable, only when all three hold. The target must lie between 2
        /// and 150 units ahead in local z, and inside the _aimAutoNormalZLimit cone. A ray from 2
        /// units out toward it, stopping 1 unit short, must also hit nothing. For a target at local
        /// (0, 0, 10), the ray covers 2 to 9 units.
        /// </summary>
        private bool AimAutoCheckWalls(Transform targetPosition)
        {
            Vector3 dir = transform.InverseTransformPoint(targetPosition.position);
            if (dir.z > 2 && dir.z < 150f)
                if (dir.normalized.z > _aimAutoNormalZLimit)
                {
                    if (Physics.Raycast(transform.position + transform.TransformDirection(dir.normalized) * 2, transform.TransformDirection(dir.normalized), dir.magnitude - 3))
                        return true;
                    else
                        return false;
                }
            return true;
        }

        #region fighting mode
        public bool FightingMode
        {
            get { return _fightingMode; }
        }
        public Transform TargetFightingMode
        {
            get { return _targetFightingMode; }
        }

        void SearchTargetFightingMode()
        {
            // With a non-melee weapon or an inactive character, the search is skipped and the
            // previous target stays. With no weapon at all the search still runs.
            if (m_Character.currentWeapon != null)
                if (!(m_Character.currentWeapon is MeeleeWeapon) || !m_Character.isActiveAndEnabled)
                    return;

            GTAThirdPersonCharacter[] targets = FindObjectsOfType<GTAThirdPersonCharacter>();
            _targetFightingMode = null;
            foreach (GTAThirdPersonCharacter tradeThing in targets)
            {
                // This character itself has a local z of 0, so the strict greater-than test
                // excludes it from its own candidates.
                if (Vector3.Distance(transform.position, tradeThing.transform.position) < 4f)
                    if (transform.InverseTransformPoint(tradeThing.transform.position).z > 0f)
                        if (_targetFightingMode == null)
                        {
                            _targetFightingMode = tradeThing.transform;
                            _targetFightingModeTPC = tradeThing;
                        }
                        else if (Vector3.Distance(transform.position, tradeThing.transform.position) 
                            < Vector3.Distance(transform.position, _targetFightingMode.position))
                        {
                            _targetFightingMode = tradeThing.transform;
                            _targetFightingModeTPC = tradeThing;
                        }
            }

            if (_targetFightingMode != null)
                _fightingMode = true;
            else
                _fightingMode = false;
        }

        float TurnToFightingTarget()
        {
            // In aim mode the character turns toward the flattened camera forward. That value was
            // stored during the previous FixedUpdate step, because this call happens before it is
            // recomputed.
            if (TargetImage.IsAimModeOn)
                return transform.InverseTransformPoint(transform.position + m_CamForward).x;

            if (m_Character.currentWeapon != null)
                if (!(m_Character.currentWeapon is MeeleeWeapon) || !m_Character.isActiveAndEnabled)
                    return 0f;

            if (!_fightingMode || _targetFightingMode == null)
                return 0f;

            // The target is kept within the 4-unit search distance, until its character component is gone.
            if (Vector3.Distance(transform.position, _targetFightingMode.position) > 4f || _targetFightingModeTPC == null)
            {
                _fightingMode = false;
                _targetFightingMode = null;
                return 0f;
            }

            // Gives the target's signed sideways offset: a target at local (1.5, 0, 2) returns
            // 1.5, and a negative value means it is to the left.
            return transform.InverseTransformPoint(_targetFightingMode.position).x;
        }
        #endregion
    }
}
