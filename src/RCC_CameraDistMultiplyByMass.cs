/*
 * Scales the sibling RCC_Camera's distance and height by the player car's Rigidbody mass, once per
 * car, relative to the values read at Start.
 */
using UnityEngine;

public class RCC_CameraDistMultiplyByMass : MonoBehaviour {

	private RCC_Camera _camera;

	private float _defaultDistance = 5f;
	private float _defaultHeight = 2.5f;

	private bool _isCarInit;

	const float BigMass = 2000f;
	const float SmallMass = 500f;

	// Use this for initialization
	void Start () {
		_camera = GetComponent<RCC_Camera>();

		if(_camera != null){
			_defaultDistance = _camera.distance;
			_defaultHeight = _camera.height;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(_camera != null && _camera.enabled && _camera._playerCar != null){

			// The flag clears only while the camera is missing, disabled or has no car, so the
			// next car is measured again.
			if(!_isCarInit && _camera._playerCar.GetComponent<Rigidbody>() != null){
				float mass = _camera._playerCar.GetComponent<Rigidbody>().mass;
				// Mass 2500 doubles defaults of 5 and 2.5 to 10 and 5, mass 300 halves them, and
				// exactly 500 or 2000 keeps the defaults.
				if(mass > BigMass){
						_camera.distance = _defaultDistance * 2f;
				_camera.height = _defaultHeight * 2f;
				}else if(mass < SmallMass){
						_camera.distance = _defaultDistance / 2f;
				_camera.height = _defaultHeight / 2f;
				}else{
						_camera.distance = _defaultDistance;
				_camera.height = _defaultHeight;
				}
	
				_isCarInit = true;
			}

		}else{
			_isCarInit = false;
		}
	}
}
