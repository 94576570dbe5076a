/*
 * Places the object at a fixed world-space offset from the target each physics step and turns it
 * toward the target.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow CSharp")]
public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;

	Vector3 offset;

	/// <summary>
	/// The offset is taken once, so later changes to height or distance have no effect.
	/// </summary>
	void Start() => offset = new Vector3(0f, height, distance);

    void FixedUpdate()
	{
		if (!target) return;
		transform.position = target.position + offset;
		transform.LookAt (target);
	}
}
