using UnityEngine;

public class Gidrant : MonoBehaviour {
	public Transform fontan;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Once the joint breaks, spawn the fountain and remove only this script.
		if (GetComponent<FixedJoint>() == null)
		{
			Instantiate (fontan, transform.position, fontan.rotation);
			Destroy (this);
		}
	}
}
