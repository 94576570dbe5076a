using UnityEngine;

/// <summary>
/// Effect destroying explosion (effect after the shot is always not needed)
/// </summary>

public class DisableAfterTime : MonoBehaviour
{
	private float _lastTime;
	[SerializeField]private float _timeDestroy = 5f;
	
	void Update ()
	{
		_lastTime += Time.deltaTime;

		// The object is hidden after five seconds by default, not destroyed.
		if (_lastTime > _timeDestroy) {
			enabled = false;
			gameObject.SetActive (false);
		}
	}
}
