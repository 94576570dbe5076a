using UnityEngine;

public class RagdollScript : MonoBehaviour {
	
	void SetKinematic(bool newValue)
	{
		Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody rb in bodies) rb.isKinematic = newValue;
	}
	
	// Use this for initialization
	void Start () {
		// All child rigidbodies start kinematic so the animation drives the body.
		SetKinematic(true);
	}
	
	// Update is called once per frame
	void Update ()
    {
	    if (Input.GetKeyDown(KeyCode.Space))
	    {
	        // Space hands the bones to physics; the Animator is stopped so it no longer poses
	        // them.
	        SetKinematic(false);
	        GetComponent<Animator>().enabled = false;
	    }
	}
}
