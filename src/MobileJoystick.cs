using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// On-screen joystick that moves the stick within MovementRange and feeds cross-platform virtual
/// axes or a drag event.
/// </summary>
public class MobileJoystick : MonoBehaviour,IPointerDownHandler,IPointerUpHandler,IDragHandler
{
	public enum AxisOption
	{
		// Options for which axes to use
		Both, // Use both
		OnlyHorizontal, // Only horizontal
		OnlyVertical // Only vertical
	}
    public enum TypeJoystick
    {
        MOVING,
        ROTATION
    }
	public TypeJoystick typeJoystick;	
	//----------Flashing System
	public Animator joyAnimator;
	private int _hashIsActiveJoy;
	/// <summary>
	/// Reading this also toggles the animator: it is turned off while a FlashingImage is on the
	/// stick.
	/// </summary>
	bool _flashing
	{
		get
		{
			if(trStick.gameObject.GetComponent<FlashingImage>() != null)
				joyAnimator.enabled = false;
			else
				joyAnimator.enabled = true;
			return trStick.gameObject.GetComponent<FlashingImage>() != null;
		}
	}
	//----------Base Joystick
	public int MovementRange = 100;
	public string horizontalAxisName = "Horizontal"; // The name given to the horizontal axis for the cross platform input
	public string verticalAxisName = "Vertical"; // The name given to the vertical axis for the cross platform input
	
	public RectTransform trBackGround;
	public RectTransform trStick;
	public AxisOption axesToUse = AxisOption.Both;

	private Vector2 m_StartPos;
	private bool m_UseX; // Toggle for using the x axis
	private bool m_UseY; // Toggle for using the Y axis
	private CrossPlatformInputManager.VirtualAxis m_HorizontalVirtualAxis; // Reference to the joystick in the cross platform input
	private CrossPlatformInputManager.VirtualAxis m_VerticalVirtualAxis; // Reference to the joystick in the cross platform input
	//--------Striling
	private bool isFirstTouch;
	public bool isDebugJoystick2_EditMode;
	//--------JoyStick
	public Vector3 delta;
	public EventDataJoystick onDragJoystick;
	[System.Serializable]
	public class EventDataJoystick : UnityEngine.Events.UnityEvent<Vector2>{
	}
	[HideInInspector]
	public bool isMovingJoystick = false;

	/// <summary>
	/// Only moving joysticks register virtual axes; rotation joysticks report through
	/// onDragJoystick alone.
	/// </summary>
	void OnEnable()
	{
        if(typeJoystick == TypeJoystick.MOVING)
            CreateVirtualAxes();
	}

    void Start()
    {
        m_StartPos = trStick.position;
		_hashIsActiveJoy = Animator.StringToHash("IsActiveJoy");
	}
	void UpdateVirtualAxes(Vector2 value)
	{
        delta = value - m_StartPos;
        // Normalised by range, so full deflection gives magnitude 1.
        delta/=MovementRange;
		// A strong forward push snaps vertical to 1: for example a magnitude of 0.95 with y 0.6
		// becomes y 1.
		if(delta.magnitude > 0.9f && delta.y > 0.5f)//perexot na bezi
			delta.y = 1;
        if (typeJoystick == TypeJoystick.MOVING)
        {
            if (m_UseX)
                m_HorizontalVirtualAxis.Update(delta.x);

            if (m_UseY)
                m_VerticalVirtualAxis.Update(delta.y);
        }
        onDragJoystick.Invoke(delta);
	}
    void CreateVirtualAxes()
    {
        // set axes to use
        m_UseX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
        m_UseY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

        // create new axes based on axes to use
        if (m_UseX)
        {
            // An axis that is already registered under this name is reused, not registered twice.
            m_HorizontalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(horizontalAxisName);
            if (m_HorizontalVirtualAxis == null)
            {
                m_HorizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_HorizontalVirtualAxis);
            }
        }
        if (m_UseY)
        {
            m_VerticalVirtualAxis = CrossPlatformInputManager.VirtualAxisReference(verticalAxisName);
            if (m_VerticalVirtualAxis == null)
            {
                m_VerticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
                CrossPlatformInputManager.RegisterVirtualAxis(m_VerticalVirtualAxis);
            }
        }
    }
    public void OnDrag(PointerEventData data)
	{
		isMovingJoystick = true;
		{//when leave area works worst :)
			// The stick follows the finger's direction but stops at MovementRange from the start
			// point.
			Ray2D ray = new Ray2D(m_StartPos, data.position - m_StartPos);
			float dist = Vector2.Distance(m_StartPos, data.position);
			if(dist > MovementRange)
				dist = MovementRange;
			trStick.position = ray.GetPoint(dist);
		}
		
		UpdateVirtualAxes(trStick.position);
	}
	public void OnPointerUp(PointerEventData data)
	{
		isMovingJoystick = false;
		// Resetting to the start point before updating sends zero to the axes on release.
		trStick.position = m_StartPos;
		UpdateVirtualAxes(m_StartPos);
		trStick.position = m_StartPos;
		if(!_flashing)
			joyAnimator.SetBool(_hashIsActiveJoy, false);
	}
	public void OnPointerDown(PointerEventData data)
	{  
		if(!isFirstTouch)
		{
			isFirstTouch = true;
			m_StartPos = trStick.position;
		}
		// The joystick recentres wherever the finger lands; that point becomes the new origin.
		trStick.position = data.position;
        trBackGround.position = data.position;
        m_StartPos = data.position;
        if(!_flashing)
            joyAnimator.SetBool(_hashIsActiveJoy, true);
		isMovingJoystick = true;
	}
    /// <summary>
    /// Removes the axes this joystick created or reused, so they must have been set up while
    /// enabled.
    /// </summary>
    void OnDisable()
    {
        // remove the joysticks from the cross platform input
        if (typeJoystick == TypeJoystick.MOVING)
        {
            if (m_UseX)
            {
                m_HorizontalVirtualAxis.Remove();
            }
            if (m_UseY)
            {
                m_VerticalVirtualAxis.Remove();
            }
        }
    }
}
