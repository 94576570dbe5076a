/*
 * Runs once when the object starts and damages every car and character whose root has a collider
 * inside explosionRange. Each root is hit once, with damage falling off inversely with distance.
 * Source, or this object when unset, goes to TakeDamage.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplosionDamage : MonoBehaviour
{
	public float explosionRange;
	public float explosionDamage;

	public GameObject Source;

	void Start () 
	{
		if (Source == null)
			Source = gameObject;

		HashSet<Transform> damagedRoots = new HashSet<Transform> ();
		foreach (Collider col in Physics.OverlapSphere (this.transform.position, explosionRange)) 
		{
			// A root with several overlapping colliders is skipped after its first collider, so it
			// takes damage only once.
			if (!damagedRoots.Add (col.transform.root))
				continue;
			if (col.transform.root.GetComponent <CarLife> ())
				col.transform.root.GetComponent<CarLife> ().TakeDamage (explosionDamage*4/Vector3.Distance(col.transform.position, this.transform.position), Source);
			if (col.transform.root.GetComponent <CharLife> ())
				col.transform.root.GetComponent<CharLife> ().TakeDamage (explosionDamage/Vector3.Distance(col.transform.position, this.transform.position), Source, 1f);
		}
	}

	void Update () 
	{
		
	}
}
