/*
 * Shotgun that uses ammo, plays its sound, flashes the muzzle fire, and casts 20 pellet rays with
 * random spread. Each pellet deals a twentieth of the damage to a CharLife or DestroyableObject
 * and pushes a hit rigidbody. At most 5 hit effects are spawned per shot, and tracers are drawn
 * for misses and far hits.
 */
using UnityEngine;

public class ShotGun: RangedWeapon
{
	public ShotGun()
	{
	}

    public override void SingleAttack(float strength)
    {
        //setup useful stats each shooting
        OnStaminaConsumingMethod();
        //out of ammo? break method!
        if (weaponAmmo == 0)
            return;
        weaponAmmo -= bulletsConsumedPerShot;
        //play shot sound
        if (audioSource)
        {
            // The volume is taken from MSound again before every shot.
            audioSource.volume = MSound.volume; 
            audioSource.Stop();
            audioSource.Play();
        }

        //turn the fire on
        if (fire)
        {
            fire.gameObject.SetActive(true);
            // The fire object stays shown for 0.1 s, until FireOff runs.
            Invoke("FireOff", 0.1f);
        }

        Transform bulletTrail = null;
        //point of beam spawning
        if (fireSpot)
        {
            RaycastHit hitRay;
            Vector3 startPoint = fireSpot.position;


            Debug.DrawRay(startPoint, fireSpot.forward * 100, Color.white);
    
            // Blood and sparks share this budget of 5 effects across all 20 pellets.
            int bloodNum = 5;
            for (int j = 0; j < 20; j++)
            {
                // Each axis gets up to ±0.1 of offset before normalizing, which gives a spread of
                // a few degrees.
                Vector3 direction = fireSpot.forward + new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f));
                direction.Normalize();
                // Reset for each pellet, so the sparks check below sees only this pellet's effect.
                bulletTrail = null;

                if (Physics.Raycast(startPoint, direction, out hitRay, range))
                {
                    if (hitRay.rigidbody != null)
                    {
                        if (hitRay.rigidbody.transform.root.GetComponent<CharLife>())
                        {
                            // damage / 20 per pellet means all 20 pellets hitting deal the full
                            // damage.
                            hitRay.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(damage / 20, gameObject, 0.2f);
                            if (bloodNum > 0)
                            {
                                bulletTrail = Instantiate(blood, hitRay.point, Quaternion.identity);
                                bloodNum--;
                                Destroy(bulletTrail.gameObject, 0.5f);
                            }
                        }
                        else if (hitRay.rigidbody.GetComponentInParent<DestroyableObject>())
                            hitRay.rigidbody.GetComponentInParent<DestroyableObject>().TakeDamage(damage / 20, gameObject);

                        // The push is 500 along the gun's forward axis, not along the pellet's
                        // direction.
                        if (hitRay.rigidbody != null)
                            hitRay.rigidbody.AddForce((fireSpot.forward * 1f).normalized * 10000f / 20);
                    }

                    // Sparks appear when this pellet spawned no blood, including hits on objects
                    // without a rigidbody.
                    if (bloodNum > 0 && bulletTrail == null)
                    {
                        bulletTrail = Instantiate(sparks, hitRay.point, Quaternion.identity);
                        bloodNum--;
                        Destroy(bulletTrail.gameObject, 0.3f);
                    }
                }
          
                // After a miss the collider is null; misses and hits beyond 10 units get a tracer
                // that starts 5 units along the pellet.
                if (hitRay.collider == null || hitRay.distance > 10)
                    TrasserEffectsController.CreatTrasser(startPoint + direction*5, direction, 0.04f);
            }
        }
    }

}
