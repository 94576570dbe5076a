/*
 * Deals damage per second to any CharLife staying in the trigger, scaled by frame time.
 */
using UnityEngine;

public class DamageArea : MonoBehaviour 
{
	public float damage;
	void  OnTriggerStay (Collider col)
	{
		var health = col.GetComponent<CharLife> ();
		if (health)
			health.TakeDamage (damage * Time.deltaTime);
	}
}
