/*
 * Fires a hitscan shot every half second while the root Animator's KickHand bool is true. Each
 * shot restarts the AudioSource, shows the fire object for 0.1 s and raycasts 100 units along
 * -right. A hit damages characters, pushes rigidbodies and leaves a short-lived blood or spark
 * effect.
 */
using UnityEngine;

public class EnemyPistol : MonoBehaviour 
{
	public Transform fire;
	public Transform sparks;
	public Transform blood;

	private float t1;
	private AudioSource aud;
	
	Animator antr;

	private bool is_on;
	private float intr = 0.5f;

	void Start()
	{
		antr = transform.root.GetComponent<Animator> ();
		aud = GetComponent<AudioSource> ();
	}

	void Update()
	{
		Switch(antr.GetBool("KickHand"));

		// The timer keeps running while off, so the first frame after switching on fires at once
		// if more than 0.5 s has passed.
		t1 += Time.deltaTime;
		
		if (!is_on)
			return;
		
		if (t1 > intr) 
		{
			t1 = 0f;

			aud.Stop();
			aud.Play();
			fire.gameObject.SetActive(true);
			Invoke("FireOff", 0.1f);

			Transform asparks = null;
			RaycastHit hit;
			Vector3 pos = transform.position;
		
			// Shifts the ray origin along the firing direction by 1 plus a fifth of the root
			// body's speed: at 10 units/s the shift is 3 units.
			if (transform.root.GetComponent<Rigidbody>())
				pos -= transform.right + transform.right * transform.root.GetComponent<Rigidbody>().velocity.magnitude / 5f;
			Debug.DrawRay(pos, -transform.right * 100);

			if (Physics.Raycast (pos, -transform.right, out hit, 100)) 
			{
				if(hit.rigidbody != null)
				{
					if(hit.rigidbody.transform.root.GetComponent<CharLife>())
					{
						hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(50);
						
						asparks = Instantiate(blood, hit.point, new Quaternion());
						Destroy(asparks.gameObject, 0.5f);
					}

					if(hit.rigidbody != null)
						hit.rigidbody.AddForce((-transform.right * 1).normalized * 1 * 10000);

					print("Udar");
				}

				if(asparks == null)
				{
					asparks = Instantiate(sparks, hit.point, new Quaternion());
					Destroy(asparks.gameObject, 0.3f);
				}
			}
		}
	}

	private void FireOff()
	{
		fire.gameObject.SetActive (false);
	}

	private void Switch(bool bv)
	{
		if (bv == is_on)
			return;
		if (bv)
			On ();
		else 
			Off ();
	}

	private void On()
	{
		is_on = true;
	}

	private void Off()
	{
		is_on = false;
	}

}
