using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chase quest: an AI car pursues the target, and the quest completes once the gap exceeds
/// distanceToEscape.
/// </summary>
public class BreakAwayFromPersecution : MonoBehaviour 
{
	public Transform dialogWindow;

	/// <summary>
	/// The distance needed to escape the pursuit.
	/// </summary>
	public float distanceToEscape;

	/// <summary>
	/// The target.
	/// </summary>
	private Transform target;

	/// <summary>
	/// The distance , the distance the player leaves the AIcar
	/// </summary>
	private float value;

	/// <summary>
	/// Offset. The desired distance between the AI car and the player's car
	/// </summary>
	public Vector3 offset;

	private Transform dialogWin;
	private Slider slider;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{
		// The car spawns offset behind the camera; Update then chases the player.
		target = Camera.main.transform;
		StartCoroutine(GetComponent<RCC_CarControllerV3>().StartEngine());
		dialogWin = Instantiate (dialogWindow);
		slider = dialogWin.GetComponentInChildren<Slider> ();
		// The slider max doubles as the escape threshold tested in UpdateSlider.
		slider.maxValue = distanceToEscape;
		transform.position = target.transform.position - offset;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		// The player on foot, else the car the player drives, looked up again every frame.
		UpdateTarget ();
		if (target)
			GetComponent<RCC_AICarController> ().target = target;

		UpdateSlider ();
	}

	/// <summary>
	/// Updates the target.
	/// </summary>
	void UpdateTarget()
	{
		if (CharParameters_Kostil.inst.gameObject.activeSelf)
			target = CharParameters_Kostil.inst.gameObject.transform;
		else if (Camera.main.transform.root.GetComponent<RCC_Camera> ().playerCar)
			target = Camera.main.transform.root.GetComponent<RCC_Camera> ().playerCar;
		else
			Debug.Log ("player died");
	}

	/// <summary>
	/// Updates the slider.
	/// </summary>
	void UpdateSlider()
	{
		if (target) 
		{
			value = (transform.position - target.transform.position).magnitude;
			slider.value = value;
		}

		// value keeps the last measured gap if the target is lost, so the escape check still runs.
		if (slider.maxValue < value)
		{
			Destroy (dialogWin.gameObject);
			GetComponentInParent<BaseQuest> ().Completed (true);
		}
	}
}
