/*
 * At start the object snaps to any surface up to 1 unit below it. Then, every physics step, it
 * gives an upward impulse of 1000 to a rigidbody root hit within 2 units above.
 */
using UnityEngine;

public class FontanForce : MonoBehaviour {
	// Use this for initialization
	void Start () {
		RaycastHit Hit;
		if (Physics.Raycast (transform.position, Vector3.down, out Hit, 1f))
			transform.position = Hit.point;

	}

	void FixedUpdate () {
		RaycastHit Hit;
		if (Physics.Raycast (transform.position, Vector3.up, out Hit, 2f) && Hit.collider.transform.root.GetComponent<Rigidbody>()) {
			Hit.collider.transform.root.GetComponent<Rigidbody> ().AddForceAtPosition (Vector3.up*1000, Hit.point, ForceMode.Impulse);
		}
	}
}
