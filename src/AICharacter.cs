/*
 * Runs an NPC as a state machine in which each AICharacterState maps to one AIBehaviour object,
 * which ChangeState builds anew on every call. Each physics step, FixedUpdate syncs the driving
 * state with the car seat and checks stamina. It then ticks the current behaviour and steers the
 * character toward FollowPoint at CurrentSpeed, using a NavMeshAgent only to plan the path. Damage
 * and car enter/exit events from the scene-wide event masters push the NPC into Attack, Escape or
 * GetOutFromCar, depending on fraction relations. Awake and Start both apply startingState, and
 * Start subscribes to the events that OnDestroy releases.
 */
using CharacterAIBehaviour.OnFixedUpdate;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.Characters.ThirdPerson;

public class AICharacter : MonoBehaviour
{
    [SerializeField] private AICharacterState startingState = AICharacterState.Neutral;
    
    [Header("Base Parameters")]
    private float _currentSpeed = 0.5f;
    public float runSpeed = 0.95f;
    public float walkSpeed = 0.5f;
    public float visionRadius = 20f;
    public float escapeDistance = 30f;

#region Properties
    public AICharacterState PreviousState => _previousState;

    public GTAThirdPersonCharacter TPC => tpc;

    public RagdollHelper CurrentRagdollHelper => ragdoll;

    public float CurrentSpeed
    {
        get { return _currentSpeed; }
        set { _currentSpeed = value; }
    }

    public Transform FollowTarget => _followTarget;

    /// <summary>
    /// Vector3.zero means "no point": MoveToPoint then stops the character, and Walk,
    /// Follow(Transform), Patrol and Escape reset it to zero.
    /// </summary>
    public Vector3 FollowPoint
    {
        set { _followPoint = value; }
        get { return _followPoint; }
    }

    public AICharacterState CurrentState => _currentState;

    public Transform AttackTarget => _attackTarget;
#endregion

#region Private variables
    private AICharacterState _currentState;
    private AICharacterState _previousState;
    private GTAThirdPersonCharacter tpc;
    private CharLife charLife;
    private RagdollHelper ragdoll;
    private Transform _attackTarget;
    private Transform _followTarget;
    private Vector3 _followPoint;
    private Transform tform;
    private Transform[] patrolPoints;
    private AIBehaviour _currentAIBehaviour;
    private NavMeshAgent _navMeshAgent;
    private GameObject _characterAttacker;
    private GameObject _characterAttacked;

    private const string tagPlayer = "Player";
#endregion

#region Private Properties
    /// <summary>
    /// Fetches tpc lazily because Awake calls ChangeState, which reads this, before InitComponents
    /// has run; true only when the held weapon is a RangedWeapon.
    /// </summary>
    private bool RangedWeapon
    {
        get
        {
            if (!tpc)
                tpc = GetComponent<GTAThirdPersonCharacter>();

            if (!tpc || (tpc && !tpc.currentWeapon))
                return false;

            return tpc.currentWeapon as RangedWeapon != null;
        }
    }
#endregion

    private void Awake()
    {
        ChangeState(startingState);
        InitComponents();
    }

    private void Start()
    {
        SubscribeOnEvents();
        ChangeState(startingState);
    }

    private void OnDestroy()
    {
        UnsubscribeFromEvents();
    }

    /// <summary>
    /// The order is seat sync, stamina gate, behaviour tick, then movement, so a state switched
    /// here gets its behaviour ticked in the same step.
    /// </summary>
    private void FixedUpdate()
    {
        if (!tpc) return;
        
        // Switches to DrivingCar once seated in a vehicle, and back to Neutral once the seat
        // controller is gone.
        if (CurrentState != AICharacterState.DrivingCar)
        {
            if (tpc.SitInCarController && tpc.SitInCarController.Vehicle)
                ChangeState(AICharacterState.DrivingCar);
        }
        else if (tpc.SitInCarController == null)
            ChangeState(AICharacterState.Neutral);

        // Below 0.1 stamina the character stands still and calls Attake(0), and both the behaviour
        // and the movement are skipped for this step.
        if (tpc.staminaParam < 0.1f)
        {
            tpc.Move(Vector3.zero, false, false);
            tpc.Attake(0);
            return;
        }
        
        // Runs before MoveToPoint, so any FollowPoint or CurrentSpeed the behaviour sets is used
        // in this same step.
        _currentAIBehaviour.OnFixedUpdate();
        
        MoveToPoint(FollowPoint, CurrentSpeed);
    }

    #region Initialization
    private void InitComponents()
    {
        // updatePosition and updateRotation are off, so the agent only plans and the character
        // controller moves the body; MoveToPoint copies the real position back into the agent.
        _navMeshAgent = gameObject.AddComponent<NavMeshAgent>();
        _navMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;
        _navMeshAgent.updatePosition = false;
        _navMeshAgent.updateRotation = false;
        _navMeshAgent.speed = 1;

        tpc = GetComponent<GTAThirdPersonCharacter>();
        charLife = GetComponent<CharLife>();
        tform = transform;
        ragdoll = GetComponent<RagdollHelper>();
    }
    #endregion
    
    #region Move and Path
    /// <summary>
    /// When on the NavMesh with a valid destination, returns a point one desired-velocity step
    /// ahead, e.g. position (0,0,0) with desiredVelocity (1,0,0) gives (1,0,0); otherwise returns
    /// the raw target, so the character heads straight at it.
    /// </summary>
    private Vector3 CalculatePath(Vector3 targetPoint)
    {
        if (_navMeshAgent.isOnNavMesh && _navMeshAgent.SetDestination(targetPoint))
            return tform.position + _navMeshAgent.desiredVelocity;
        
        return targetPoint;
    }

    private void MoveToPoint(Vector3 point, float speed)
    {
        // While seated, movement is left to the driving behaviour.
        if (tpc && tpc.SitInCarController) return;
        
        if (point == Vector3.zero && tpc)
        {
            tpc.Move(Vector3.zero, false, false);    
            return;
        }
        
        if (tform == null)
            return;

        // Needed because updatePosition is off; without it the agent would plan from a stale
        // position.
        _navMeshAgent.nextPosition = tform.position;

        point = CalculatePath(point);

        Vector3 moveDirection = point - tform.position;

        if (tpc)
        {
            if (!tpc.GetIsStandable())
                tpc.SetIsStandable(true);

            if (tpc.SitInCarController) return;
            
            // Only the direction of the path point is used; its distance is replaced by speed.
            tpc.Move(moveDirection.normalized * speed, false, false);
        }
    }
    #endregion

#region Events
    /// <summary>
    /// Paired with UnsubscribeFromEvents in OnDestroy; the null checks there cover event masters
    /// that are already gone, since Instance returns null when none is found.
    /// </summary>
    private void SubscribeOnEvents()
    {
        NPCEventMaster.Instance.OnNPCDamaged += OnNPCDamaged;
        NPCEventMaster.Instance.OnNPCDied += OnNPCDied;
        TrafficEventMaster.Instance.OnGetInTheCar += OnGetInTheCar;
        TrafficEventMaster.Instance.OnGetOutTheCar += OnGetOutTheCar;
    }

    private void UnsubscribeFromEvents()
    {
        if (NPCEventMaster.Instance != null)
        {
            NPCEventMaster.Instance.OnNPCDamaged -= OnNPCDamaged;
            NPCEventMaster.Instance.OnNPCDied -= OnNPCDied;
        }

        if (TrafficEventMaster.Instance != null)
        {
            TrafficEventMaster.Instance.OnGetInTheCar -= OnGetInTheCar;
            TrafficEventMaster.Instance.OnGetOutTheCar -= OnGetOutTheCar;    
        }
    }
    
    private void OnNPCDied(CharLife charLife)
    {
    }

    /// <summary>
    /// Every AICharacter gets every damage event, so each one judges by its own fraction's relation
    /// to the attacker and the victim. The pair is recorded for the quest check in Attack.
    /// </summary>
    private void OnNPCDamaged(CharLife charLife, GameObject source)
    {
        _characterAttacker = source;
        _characterAttacked = charLife.gameObject;

        var attackerTPC = source.GetComponentInParent<GTAThirdPersonCharacter>();

        if (attackerTPC)
        {
            // Ignores damage this character dealt itself.
            if (attackerTPC == tpc) return;

            // As the victim, it ignores hits from its own fraction, escapes when its fear toward
            // the attacker's fraction is negative and fights back otherwise.
            if (charLife == this.charLife)
            {
                var attackToFraction =
                    FractionMap.Instance.GetRelation(tpc.characterFraction, attackerTPC.characterFraction);

                if (tpc.characterFraction == attackerTPC.characterFraction)
                    return;

                if (attackToFraction.fear < 0)
                    Escape(attackerTPC.transform);
                else
                    Attack(attackerTPC.transform);
            }
            else
            {
                // As a bystander, it reads its own fraction's relation toward the attacker's
                // fraction and the victim's fraction.
                var attackerAttackedFraction = FractionMap.Instance.GetRelation(tpc.characterFraction, attackerTPC.characterFraction);
                var attacedAttackedFraction = FractionMap.Instance.GetRelation(tpc.characterFraction, charLife.GetComponent<GTAThirdPersonCharacter>().characterFraction);

                // The attacker is an ally: hits between two allies are ignored; otherwise it joins
                // in on the victim when it fears the victim and respects the attacker.
                if (tpc.characterFraction == attackerTPC.characterFraction)
                {
                    if (tpc.characterFraction == charLife.GetComponent<GTAThirdPersonCharacter>().characterFraction)
                        return;

                    if (attacedAttackedFraction.fear > 0 && attackerAttackedFraction.respect > 0)
                        Attack(charLife.transform);
                }
                else if (tpc.characterFraction == charLife.GetComponent<GTAThirdPersonCharacter>().characterFraction)
                {
                    if (attackerAttackedFraction.fear > 0)
                        Attack(attackerTPC.transform);
                    else
                        Escape(attackerTPC.transform);
                }
                else if (attackerAttackedFraction.respect < attacedAttackedFraction.respect && attacedAttackedFraction.respect > 0 && attackerAttackedFraction.fear > 0)
                {
                    Attack(attackerTPC.transform);
                }
                else if (attackerAttackedFraction.respect > attacedAttackedFraction.respect && attackerAttackedFraction.respect > 0 && attacedAttackedFraction.fear > 0)
                {
                    Attack(charLife.transform);
                }
            }
        }
        else
        {
            // A source that is not a character, such as a car, only gets a reaction while the NPC
            // is Neutral.
            if (CurrentState != AICharacterState.Neutral)
                return;

            var carLife = source.GetComponentInParent<CarLife>();

            if (carLife)
            {
                var adapterGTA = carLife.transform.GetComponent<GTAVehicleAdapter>();

                var humanDriver = carLife.transform.GetComponentInChildren<CarSeatsSystem>().HumanDriver;

                // A car with no human driver is ignored; a ranged weapon shoots the car, and
                // otherwise the NPC goes to pull the driver out.
                if (humanDriver == null) return;

                if (RangedWeapon)
                    Attack(carLife.transform);
                else
                    GetOutFromCar(adapterGTA);
            }
        }
    }

    /// <summary>
    /// When the current attack target gets into a car, the NPC switches to pulling it out.
    /// </summary>
    private void OnGetInTheCar(CharLife charLife, CarLife carLife)
    {
        if (_currentState == AICharacterState.Attack && _attackTarget && charLife == _attackTarget.GetComponent<CharLife>())
            GetOutFromCar(carLife.GetComponent<GTAVehicleAdapter>());
    }

    private void OnGetOutTheCar(CharLife charLife, CarLife carLife)
    {
        // When someone leaves the car being followed for a pull-out, that person becomes the
        // attack target.
        if (_currentState == AICharacterState.GetOutFromCar && _followTarget && carLife == _followTarget.GetComponent<CarLife>())
            Attack(charLife.transform);
    }
#endregion
    
#region InterfaceMethods
    public void Stop()
    {
        ChangeState(AICharacterState.None);
    }
    
    public void Walk()
    {
        _followPoint = Vector3.zero;
        
        ChangeState(AICharacterState.Neutral);
    }

    /// <summary>
    /// A self-target only clears the recorded damage pair. During an active quest, after a recorded
    /// hit, an NPC with no IndicateObjOnMap won't attack the player or a map-marked target when
    /// someone else was the victim. Every path clears the pair so a later call can't reuse it.
    /// </summary>
    public void Attack(Transform target)
    {
        if (target == transform)
        {
            _characterAttacked = _characterAttacker = null;
            return;
        }
        
        bool questIsActivated = GTAQuestSystem.inst.CurrentQuest != null;

        if (questIsActivated && _characterAttacker != null && _characterAttacked != null)
        {
            var attackedMarable = GetComponent<IndicateObjOnMap>();
            
            if (attackedMarable == null)
            {
                if (_characterAttacked.transform != transform)
                {
                    var targetIsMarkable = target.GetComponent<IndicateObjOnMap>() != null;
                    bool targetIsPlayer = target.gameObject.CompareTag(tagPlayer);
                    if (targetIsPlayer || targetIsMarkable)
                    {
                        _characterAttacked = _characterAttacker = null;
                        return;
                    }
                }

                _characterAttacked = _characterAttacker = null;
            }
        }
        
        _characterAttacked = _characterAttacker = null;

        // User-controlled targets get this NPC registered as an enemy on their
        // FightningController.
        if (target.GetComponent<GTAThirdPersonUserControl>())
            target.GetComponent<FightningController>().AddEnemy(tpc);
        
        _attackTarget = target;

        ChangeState(AICharacterState.Attack);
    }

    private void DisableAttak()
    {
        ChangeState(AICharacterState.Neutral);
    }

    public void Follow(Transform target)
    {
        _followPoint = Vector3.zero;
        
        _followTarget = target;

        ChangeState(AICharacterState.Follow);
    }

    public void Follow(Vector3 point)
    {
        _followPoint = point;

        ChangeState(AICharacterState.Follow);
    }

    public void Patrol(Transform[] points)
    {
        _followPoint = Vector3.zero;
        
        patrolPoints = points;

        ChangeState(AICharacterState.Patrol);
    }

    public void GetOutFromCar(GTAVehicleAdapter target)
    {
        // Follows the car while targeting its human driver; GetOutFromCar is the state whose exit
        // is handled in OnGetOutTheCar.
        _followTarget = target.transform;

        _attackTarget = target.transform.GetComponentInChildren<CarSeatsSystem>().HumanDriver;

        ChangeState(AICharacterState.GetOutFromCar);
    }

    public void Escape(Transform target)
    {
        _followPoint = Vector3.zero;
        
        _attackTarget = target;

        ChangeState(AICharacterState.Escape);
    }

#endregion

#region AI Behaviour
    /// <summary>
    /// _previousState changes only on a real change, but the behaviour is rebuilt even for the same
    /// state, which resets it.
    /// </summary>
    public void ChangeState(AICharacterState state)
    {
        if (_currentState != state)
        {
            _previousState = _currentState;
        }

        switch (state)
        {
            case AICharacterState.Attack:
                
                break;
            case AICharacterState.Escape:
                break;
            case AICharacterState.GetOutFromCar:
                // Stops ranged fire but keeps the attack target that GetOutFromCar set.
                if (RangedWeapon)
                    tpc.StopAttake();
                break;
            // Leaving combat states clears the attack target and stops ranged fire; Attack,
            // Escape and GetOutFromCar keep the target set just before.
            default:
                _attackTarget = null;
                if (RangedWeapon)
                    tpc.StopAttake();
                break;
        }

        _currentState = state;

        switch (_currentState)
        {
            case AICharacterState.None:
                _currentAIBehaviour = new NothingBehaviour(this);
                break;

            case AICharacterState.Neutral:
                // The Enemy fraction gets the criminal idle behaviour, and every other fraction
                // walks the sidewalk.
                if (tpc.characterFraction == CharacterFraction.Enemy)
                    _currentAIBehaviour = new CriminalNeutralStateAIBehaviour(this);
                else
                    _currentAIBehaviour = new WalkingOnSideWalkAIBehaviour(this);
                break;

            case AICharacterState.Patrol:
                _currentAIBehaviour = new NothingBehaviour(this);
                break;

            case AICharacterState.Follow:
                _currentAIBehaviour = new FollowTargetAIBehaviour(this);
                break;

            case AICharacterState.Attack:
                _currentAIBehaviour = new AttackStateAIBehaviour(this);
                break;

            case AICharacterState.GetOutFromCar:
                _currentAIBehaviour = new GetOutFromCarAIBehaviour(this);
                break;

            case AICharacterState.Escape:
                _currentAIBehaviour = new EscapeAIBehaviour(this);
                break;

            case AICharacterState.DrivingCar:
                _currentAIBehaviour = new DrivingByRoadsAIBehaviour(this);
                break;
        }
    }
#endregion
}
