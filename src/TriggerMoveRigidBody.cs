/*
 * Moves rigidbodies inside this trigger along with this object. Each frame, every tracked body has
 * its velocity zeroed and is shifted by how far this object moved since the last frame. Bodies
 * whose collider is disabled are dropped from tracking.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TriggerMoveRigidBody : MonoBehaviour 
{
	private Dictionary<Rigidbody, Collider> _bodys = new Dictionary<Rigidbody, Collider>();
	private Vector3 _prevPosition = Vector3.zero;

	void Start () 
	{
		_bodys = new Dictionary<Rigidbody, Collider>();
		_prevPosition = transform.position;
	}
	
	void OnTriggerEnter(Collider c)
	{
		// Add throws if the rigidbody is already tracked, for example when a second collider on
		// the same body enters.
		if(c.GetComponent<Rigidbody>())
            _bodys.Add(c.GetComponent<Rigidbody>(), c);
	}

	void OnTriggerExit(Collider c)
	{
		if(c.GetComponent<Rigidbody>())
			_bodys.Remove(c.GetComponent<Rigidbody>());
	}
	
	void Update () 
	{
		Dictionary<Rigidbody, Collider>.KeyCollection rbs = _bodys.Keys;
        // Removals are collected and applied after the loop, because changing the dictionary while
        // enumerating its keys throws.
        List<Rigidbody> _remove = new List<Rigidbody>();
        foreach (Rigidbody r in rbs)
        {
            Collider c;
            if (_bodys.TryGetValue(r, out c))
            {
                if (c.enabled)
                {
                    r.velocity = Vector3.zero;
                    r.transform.position += transform.position - _prevPosition;
                }
                else _remove.Add(r);
            }
            else _remove.Add(r);
        }
        foreach (Rigidbody r in _remove)
        {
            _bodys.Remove(r);
        }
        _prevPosition = transform.position;
	}

}
