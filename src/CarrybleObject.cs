/*
 * Marks an object the player can pick up. It exposes which IK goal attaches it, the pivot to hold
 * it by and a carrying-animation value. It relays the take, drop and destroy moments to whoever
 * has subscribed to its actions.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarrybleObject : MonoBehaviour {
	[SerializeField]
	Transform _pivotPoint;
	[SerializeField]
	AvatarIKGoal _bodyPartForConnect = AvatarIKGoal.RightHand;
	[SerializeField]
	float _carryingAnimation = 1f;
	List<Collider> _colliders = new List<Collider>();

	public AvatarIKGoal BodyPartForConnect{ get{ return _bodyPartForConnect;} }
    public Transform PivotPoint { get { return _pivotPoint; } }
	public float CarryingAnimation{ get { return _carryingAnimation; } }
	public System.Action OnDestroyObject;
	public System.Action OnTaked;
	public System.Action OnDroped;

	void Start () {
		// An unset pivot falls back to the object's own transform, so PivotPoint is non-null once
		// Start has run.
		if (_pivotPoint == null)
			_pivotPoint = transform;
		foreach (var c in transform.GetComponentsInChildren<Collider>())
			if (!c.isTrigger)
				_colliders.Add(c);
	}

	void Update () {
		
	}

	void OnDestroy()
	{
		if (OnDestroyObject != null)
			OnDestroyObject();
	}

	public void OnTake()
	{
		if (OnTaked != null)
			OnTaked();
	}

	public void OnDrop()
	{
		if (OnDroped != null)
			OnDroped();
	}
}
