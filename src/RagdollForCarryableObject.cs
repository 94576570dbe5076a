/*
 * Switches a carryable character between ragdoll and rigid states in step with its CarrybleObject.
 * Taking it freezes the physics and restores the recorded pose, and dropping it lets the ragdoll
 * go limp again.
 */
using System.Collections.Generic;
using UnityEngine;
public class RagdollForCarryableObject : MonoBehaviour
{
	[SerializeField]
	Transform _root;
	Rigidbody[] _rigidBodys;
	Collider[] _colliders;
	Vector3 _localPos = Vector3.zero;
	Quaternion _localRot = new Quaternion();
	bool _ragdoled = true;
	bool Ragdoled{
		get{ return _ragdoled;}
		// True makes every child rigidbody simulated and enables every child collider. False makes
		// them kinematic, disables the colliders and puts each child transform back to the pose
		// recorded in Start.
		set{
			foreach (var r in _rigidBodys)
				r.isKinematic = !value;
			foreach (var c in _colliders)
				c.enabled = value;
			_ragdoled = value;
			if (!_ragdoled) {
				foreach (var r in _rememberedPositions) {
					r.ResetToDefPosition ();
				}
			}
		}
	}
	private struct RememberedBonePose
	{
		public Transform Bone;
		public Vector3 LocalPosition;
		public Quaternion LocalRotation;

		public RememberedBonePose(Transform bone, Vector3 localPos, Quaternion localRotation){
			Bone = bone;
			LocalPosition = localPos;
			LocalRotation = localRotation;
		}
		public void ResetToDefPosition(){
			Bone.localPosition = LocalPosition;
			Bone.localRotation = LocalRotation;
		}
	}

	List<RememberedBonePose> _rememberedPositions = new List<RememberedBonePose>();

	void Start () {
		_rigidBodys = GetComponentsInChildren<Rigidbody>();
		_colliders = GetComponentsInChildren<Collider>();
		_localPos = transform.localPosition;
		_localRot = transform.localRotation;
		// Poses are recorded before physics is turned on, so they hold the object's starting
		// layout.
		foreach(var t in GetComponentsInChildren<Transform>())
			_rememberedPositions.Add (new RememberedBonePose (t, t.localPosition, t.localRotation));
		Ragdoled = true;
		if (_root == null)
			_root = transform.parent;

		GetComponentInParent<CarrybleObject>().OnTaked += OnTake;
		GetComponentInParent<CarrybleObject>().OnDroped += OnDrop;
	}
	void OnTake()
	{
		Ragdoled = false;
	}
	void OnDrop()
	{
		Ragdoled = true;
	}
}
