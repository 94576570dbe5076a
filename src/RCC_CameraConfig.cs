using UnityEngine;

[AddComponentMenu("ValvoLor Games/Realistic Car Controller/Camera/Camera Config")]
public class RCC_CameraConfig : MonoBehaviour {

	/// <summary>
	/// Automatically gets the length and height of the car.
	/// </summary>
	public bool automatic = true;

	/// <summary>
	/// The distance. Only used if automatic set to false.
	/// </summary>
	public float distance = 10f;

	/// <summary>
	/// The height. Only used if automatic set to false.
	/// </summary>
	public float height = 5f;

	/// <summary>
	/// The combined bounds. Bounds of whole car's size.
	/// </summary>
	Bounds combinedBounds;

	/// <summary>
	/// Computed once at Awake, so later mesh changes don't update distance or height.
	/// </summary>
	void Awake () {

		//	If automatic used, calculates whole boundaries of car.
		if (automatic) {

			//Resets the rotation to calculate proper bounds.
			Quaternion oldRotation = transform.rotation;
			// Renderer bounds are world-aligned boxes, so a turned car would report a longer z
			// size; identity rotation makes z the car's length.
			transform.rotation = Quaternion.identity;

			//Creates new bounds using the first renderer.
			combinedBounds = GetComponentInChildren<Renderer>().bounds;

			//Finds all renderers from the vehicle.
			Renderer[] renderers = GetComponentsInChildren<Renderer>();
			foreach (Renderer rend in renderers) {

				//Adds all renderers to the bounds except its own and particle systems.
				if (rend != GetComponent<Renderer>() && rend.GetComponent<ParticleSystem>() == null)
					combinedBounds.Encapsulate(rend.bounds);

			}

			//Restores the rotation.
			transform.rotation = oldRotation;

			//Calculates target distance and height by using bounds.
			distance = combinedBounds.size.z * 1.1f;
			// Both values come from the length alone, e.g. a 4 m long car gives distance 4.4 and
			// height 1.4.
			height = combinedBounds.size.z * .35f;

		}	//	Otherwise, distance and height received from inspector.
	}
		
	/// <summary>
	/// Sets the RCC_Camera target settings.
	/// </summary>
	public void SetCameraSettings(){

		//Finds RCC_Camera.
		RCC_Camera camera = GameObject.FindObjectOfType<RCC_Camera>();

		//If there's no camera, return.
		if(!camera)
			return;

		//Otherwise, sets the values.
		camera.distance = distance;
		camera.height = height;

	}

}
