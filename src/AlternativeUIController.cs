using UnityEngine;

/// <summary>
/// Movement for tilt-and-tap play: holding a touch or mouse press moves forward, and sideways tilt
/// steers.
/// </summary>
public class AlternativeUIController : MonoBehaviour {

    private UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter m_Character; // A reference to the ThirdPersonCharacter on the object
    private Transform m_Cam;                  // A reference to the main camera in the scenes transform
    private Vector3 m_CamForward;             // The current forward direction of the camera
    private Vector3 m_Move;                   // the world-relative desired move direction, calculated from the camForward and user input.
    private bool m_Jump;

	// Use this for initialization
	void Start () {
        if (Camera.main != null)
        {
            m_Cam = Camera.main.transform;
        }
        else
        {
            Debug.LogWarning(
                "Warning: no main camera found. Third person character needs a Camera tagged \"MainCamera\", for camera-relative controls.");
            // we use self-relative controls in this case, which probably isn't what the user wants, but hey, we warned them!
        }

        // get the third person character
        m_Character = GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>();
	}

    void FixedUpdate()
    {
        // read inputs
        var tap = 0f;

        if (Input.GetMouseButton(0))
            tap = 1;
        var acelerate = 0f;

        // Tilt below 0.3 on x is ignored as a dead zone, so a device held near level gives no
        // sideways drift.
        if (Mathf.Abs(Input.acceleration.x) > 0.3f)
            acelerate = Input.acceleration.x;

        // calculate move direction to pass to character
        if (m_Cam != null)
        {
            // calculate camera relative direction to move:
            m_CamForward = Vector3.Scale(m_Cam.forward, new Vector3(1, 0, 1)).normalized;
            // Forward is the camera's view flattened to the ground. Tap and tilt are not
            // normalised, so a diagonal can be longer than 1, e.g. (1, 0.8).
            m_Move = tap * m_CamForward + acelerate * m_Cam.right;
        }
        else
        {
            // we use world-relative directions in the case of no main camera
            m_Move = tap * Vector3.forward + acelerate * Vector3.right;
        }

        // pass all parameters to the character control script
        m_Character.Move(m_Move, false, false);
    }
}
