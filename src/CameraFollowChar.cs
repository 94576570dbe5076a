/*
 * Drives a third-person camera around a Rigidbody target in FixedUpdate. Each step picks pitch
 * limits and a goal distance from the current state (fight, aim or default), eases _distance
 * toward that goal, and then positions the camera in one of two ways. While the character climbs
 * or flies, the camera aligns behind it; otherwise it orbits using the accumulated angles x and y.
 * When the target is missing or inactive, it searches the scene for an enabled user control and
 * calls SetTarget, which caches the same root transform and character component as Awake. The
 * static inst holds the last awakened instance.
 */
using UnityEngine;

public class CameraFollowChar: MonoBehaviour
{
    enum CameraMode
    {
		Follow,
        Orbit,
		Battle,
    }

    public Rigidbody target;
    private UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter targetTPC;
    public static CameraFollowChar inst;
	/// <summary>
	/// True only while a fight controller exists and lists at least one enemy. FixedUpdate checks
	/// it before aim mode, so battle limits and distance take precedence.
	/// </summary>
	public bool Fight { get{ return FightningController.Instance != null && FightningController.Instance.Enemies.Count > 0; } }
    
    [SerializeField]
    private Vector2 offset;

    private Transform _rootTrans;
    private const float _battleDistance = 7f;
    private const string _mouseY = "Mouse Y";

    private float x = 0.0f;
    private float y = 0.0f;

    private Vector3 axis;

    /// <summary>
    /// Eased each physics step by a fraction of the gap to its goal rather than snapped. Example:
    /// with fixedDeltaTime 0.02, a distance of 1 and a goal of 2.73, one step gives 1 + 1.73 * 0.02
    /// = 1.0346.
    /// </summary>
    private float _distance = 1f;
    
    [SerializeField]
    private float _minDistance = 0.6f;
    
    [SerializeField]
    private float _maxDistance = 2.73f;
    
    [Header("OrbitSettings")]
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;
    public float yMinLimitNormal;
    public float yMaxLimitNormal = 40f;
    public float yMinLimitBattle = 20f;
	public float yMaxLimitBattle = 80f;
	public float yMinLimitAim = -45f;
	public float yMaxLimitAim = 45f;
	
	/// <summary>
	/// These are the active pitch limits. FixedUpdate overwrites them with the normal, battle or
	/// aim pair, so the initial values only hold until the first step that has a target.
	/// </summary>
	private float yMinLimit = -20f;
	private float yMaxLimit = 80f;

    private CameraMode cameraMode;
	private float _lastFOV = 60f;

    void Awake()
    {
		inst = this;
		if(target)
		{
			_rootTrans = target.transform.root;
			targetTPC = target.GetComponentInParent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
		}
		// Cached so OnEnable can restore the child camera's field of view when the object is
		// re-enabled.
		_lastFOV = GetComponentInChildren<Camera>().fieldOfView;
    }

    void Start()
    {
        // Seeds yaw from eulerAngles.y and pitch from eulerAngles.x, so the first orbit step
        // starts from the current view instead of jumping.
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;
        if (target)
		    transform.position = target.position - target.transform.forward;
        cameraMode = CameraMode.Follow;
    }
	
	void OnEnable()
	{
        if(_lastFOV > 0f)
            this.GetComponentInChildren<Camera>().fieldOfView = _lastFOV;
    }

    void FixedUpdate()
    {
		if (target && target.gameObject.activeSelf)
		{
			yMinLimit = yMinLimitNormal;
			yMaxLimit = yMaxLimitNormal;

            if (Fight)
            {
				yMinLimit = yMinLimitBattle;
				yMaxLimit = yMaxLimitBattle;
                _distance += (_battleDistance - _distance) * Time.fixedDeltaTime;
            }
			else if(TargetImage.IsAimModeOn)
			{
				yMinLimit = yMinLimitAim;
				yMaxLimit = yMaxLimitAim;
				_distance += (_minDistance - _distance) * Time.fixedDeltaTime;
			}
            else
                _distance += (_maxDistance - _distance) * Time.fixedDeltaTime;
			
            // While an object is carried, the distance also eases toward a goal set by its mass.
            var pickingUpObjectController = target.transform.root.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().PickUpObjectController;
            if (pickingUpObjectController != null && pickingUpObjectController.PickedObject != null)
            {
                // The goal is mass * 2 / 1650 + 2, so a mass of 825 gives 3. This easing runs
                // after the state easing, so both move _distance in the same step.
                var newDis = pickingUpObjectController.PickedObject.GetComponent<Rigidbody>().mass * 2 / 1650 + 3 - 1;
                _distance += (newDis - _distance) * Time.fixedDeltaTime;
            }
            
            Quaternion rotation = Quaternion.identity;
            Vector3 position = Vector3.zero;

            // The lerp factors scale with the character's speed. Facing reaches its full rate at
            // 10 units/s (0.1 multiplier), position at 1 unit/s. At rest both factors are 0, so
            // the camera holds still.
            if(targetTPC.IsClimbing || targetTPC.IsFlying)
            {
                transform.forward = Vector3.Lerp(transform.forward, 
                _rootTrans.transform.forward,
                Time.fixedDeltaTime * 12 * Mathf.Clamp(targetTPC.velocity.magnitude * 0.1f, 0, 1));

                transform.position = Vector3.Lerp(transform.position, 
                target.position
                - _rootTrans.transform.forward * _distance
                + Vector3.up * this.offset.y
                + _rootTrans.transform.right * this.offset.x,
                Time.fixedDeltaTime * 12 * Mathf.Clamp(targetTPC.velocity.magnitude, 0, 1));
                
                // The resulting angles are written back so the orbit branch resumes from this view
                // without a jump.
                x = transform.eulerAngles.y;
                y = transform.eulerAngles.x;
            }
            else
            {
                // Yaw adds 3 degrees per unit of Horizontal per step, plus Mouse X * xSpeed *
                // 0.02. Example: Mouse X 1 with xSpeed 250 adds 5 degrees. Yaw is never clamped.
                x += UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal") * 3  + UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Mouse X") * xSpeed * 0.02f;
                y -= UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(_mouseY) * ySpeed * 0.02f;
                y = ClampAngle(y, yMinLimit, yMaxLimit);
                
                rotation = Quaternion.Euler(y, x, 0);
                // Puts the camera _distance behind the target along the rotated back axis.
                position = rotation * new Vector3(0.0f, 0.0f, -_distance) + target.position;

                //петля орбиты
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 15 * Time.deltaTime);
                // Offset.x uses the camera's current right vector and offset.y uses world up.
                // Inside FixedUpdate, Unity reports fixedDeltaTime as deltaTime, so the factor
                // here and on the rotation line is 15 * 0.02 = 0.3.
                transform.position = Vector3.Lerp(transform.position, position + Vector3.up * this.offset.y + transform.right * this.offset.x, 15 * Time.deltaTime);
            }
		}
		else
		{
			// Takes the second Rigidbody in each enabled control's hierarchy. Each match
			// overwrites the previous one, so the last match in the array wins.
			UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl[] controls = FindObjectsOfType<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonUserControl>();
			foreach (var item in controls)
			{
				if(item != null && item.enabled && item.transform.GetComponentsInChildren<Rigidbody>().Length > 1)
					SetTarget(item.transform.GetComponentsInChildren<Rigidbody>()[1]);
			}
		}
    }
    /// <summary>
    /// A null argument clears the target but keeps the old cached root and character, and the next
    /// FixedUpdate searches again.
    /// </summary>
    public void SetTarget(Rigidbody target)
    {
        this.target = target;
        if(target)
        {
            _rootTrans = target.transform.root;
            targetTPC = target.GetComponentInParent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
        }
    }

    /// <summary>
    /// Wraps at most once by 360 before clamping. For example, -400 becomes -40, which is then
    /// clamped to [min, max].
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
