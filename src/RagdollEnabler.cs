/*
 * Keeps a ragdoll dormant until ActivateRagdoll. Awake makes each CharacterJoint part kinematic
 * with its collider off, passes the joint to an added CharacterJointDisabler, and turns off the
 * root's gravity and collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class RagdollEnabler : MonoBehaviour 
{
	private List<CharacterJointDisabler> _jointDisablers;

	private void Awake()
	{
		var bodies = GetComponentsInChildren<Rigidbody>();
		foreach ( var item in bodies )
			item.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic;

		var joints = transform.GetComponentsInChildren<CharacterJoint>();
		_jointDisablers = new List<CharacterJointDisabler>();

		for ( int i = 0; i < joints.Length; i++ ) 
		{
			joints[i].GetComponent<Collider>().enabled = false;
			joints[i].GetComponent<Rigidbody>().isKinematic = true;
			var script = joints[i].gameObject.AddComponent<CharacterJointDisabler>();
			script.CopyValuesAndDestroyJoint( joints[i] );
			_jointDisablers.Add( script );
		}

		GetComponent<Rigidbody>().useGravity = false;
		GetComponent<Collider>().enabled = false;
	}

	/// <summary>
	/// Reverses Awake: root gravity and collider on, constraints cleared, each part made dynamic
	/// with its collider on and its CreateJointAndDestoryThis called; returns the root Rigidbody.
	/// </summary>
	public Rigidbody ActivateRagdoll()
	{
		GetComponent<Rigidbody>().useGravity = true;
		GetComponent<Collider>().enabled = true;

		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		for ( int i = 0; i < _jointDisablers.Count; i++ ) 
		{
			_jointDisablers[i].GetComponent<Collider>().enabled = true;
			_jointDisablers[i].GetComponent<Rigidbody>().isKinematic = false;
			_jointDisablers[i].CreateJointAndDestoryThis();
		}
		return GetComponent<Rigidbody>();
	}
}
