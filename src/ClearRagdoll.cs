/*
 * Editor command that removes every Joint, then every Rigidbody, then every Collider on this
 * object and its children, immediately rather than at the end of the frame.
 */
using UnityEngine;

public class ClearRagdoll : MonoBehaviour
{
	[ContextMenu("Clear")]
	void Clear()
	{
		Joint[] joints = GetComponentsInChildren<Joint>();
		Rigidbody[] rigidBodies = GetComponentsInChildren<Rigidbody>();
		Collider[] colliders = GetComponentsInChildren<Collider>();

		ClearComponents(joints);
		ClearComponents(rigidBodies);
		ClearComponents(colliders);
	}

	void ClearComponents(Component[] array)
	{
		for (int i = array.Length - 1; i >= 0; i--)
		{
			DestroyImmediate(array[i]);	
		}
	}
}
