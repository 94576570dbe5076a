/*
 * Brakes the attached Rigidbody every frame by moving its velocity toward zero at 50 units per
 * second.
 */
using UnityEngine;

/// <summary>
/// Only for car = AutoPilot
/// </summary>
public class CarStop : MonoBehaviour
{
	private Rigidbody m_rigidbody;
	private float speed = 50f;
	void Start ()
	{ 
		m_rigidbody = GetComponent <Rigidbody> ();
	}

	void Update ()
	{
		m_rigidbody.velocity = Vector3.MoveTowards (m_rigidbody.velocity, Vector3.zero, Time.deltaTime * speed);
	}
}
