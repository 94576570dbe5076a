/*
 * Hitscan weapon built on Weapon. SingleAttack spends ammo, plays the shot sound and a brief
 * muzzle flash, then casts a ray forward from fireSpot up to range. A hit damages a CharLife on
 * the hit body's root or else a DestroyableObject above it, pushes the body and spawns short-lived
 * blood or sparks, and long or missed shots get a tracer. StartAttack and StopAttack only call the
 * base class.
 */
using UnityEngine;

public class RangedWeapon : Weapon
{
    public Transform fire;
    public Transform sparks;
    public Transform blood;

    public Transform fireSpot;

    protected AudioSource audioSource;

    public override void Start()
    {
        base.Start();
        audioSource = GetComponent<AudioSource>();
    }

    void Update()
    {

    }

    
    /// <summary>
    /// Returns point in fireSpot's local space, or the zero vector when no fireSpot is set.
    /// </summary>
    public Vector3 InverseTransformPointByFireSpot(Vector3 point)
    {
        Vector3 pos = Vector3.zero;
        if (fireSpot != null)
            pos = fireSpot.InverseTransformPoint(point);
        return pos;
    }

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
        // The stamina hook runs even when the magazine is empty; after that, an empty magazine
        // stops everything else.
        if (weaponAmmo == 0) return;

        weaponAmmo -= bulletsConsumedPerShot;

        if (audioSource)
        {
            audioSource.volume = MSound.volume;
            // Stopping first restarts the clip, so rapid shots each play from the start.
            audioSource.Stop();
            audioSource.Play();
        }

        if (fire)
        {
            fire.gameObject.SetActive(true);
            // FireOff hides the flash again 0.1 s later.
            Invoke("FireOff", 0.1f);
        }

        Transform partic = null;

        if (fireSpot)
        {
            RaycastHit hit;

            Vector3 pos = fireSpot.position;

            Debug.DrawRay(pos, fireSpot.forward * 100);

            if (Physics.Raycast(pos, fireSpot.forward, out hit, range))
            {
                if (hit.rigidbody != null)
                {
                    if (hit.rigidbody.transform.root.GetComponent<CharLife>())
                    {
                        hit.rigidbody.transform.root.GetComponent<CharLife>().TakeDamage(damage, gameObject, 0.2f);
                        // Once blood is set in partic, no sparks are spawned for this hit.
                        partic = Instantiate(blood, hit.point, new Quaternion());
                        Destroy(partic.gameObject, 0.5f);
                    }
                    else if (hit.rigidbody.GetComponentInParent<DestroyableObject>())
                        hit.rigidbody.GetComponentInParent<DestroyableObject>().TakeDamage(damage, gameObject);

                    if (hit.rigidbody != null)
                        hit.rigidbody.AddForce((fireSpot.forward * 1).normalized * 10000);
                }

                // Covers hits on non-rigidbody colliders and rigidbodies without a CharLife.
                if (partic == null)
                {
                    partic = Instantiate(sparks, hit.point, new Quaternion());
                    Destroy(partic.gameObject, 0.3f);
                }
            }
            // A tracer starting 5 units ahead of the muzzle is drawn when nothing was hit or the
            // hit is over 10 units away. For example, a hit at 8 units draws none, and one at 12
            // units draws one.
            if (hit.collider == null || hit.distance > 10)
                TrasserEffectsController.CreatTrasser(pos + fireSpot.forward * 5, fireSpot.forward, 0.08f);
        }
    }


    public override void StartAttack(float strength)
    {


        base.StartAttack(strength);

    }

    public override void StopAttack()
    {

        base.StopAttack();
    }


    protected void FireOff()
    {
        // Called through Invoke by name from SingleAttack, so renaming it breaks the flash reset.
        if (fire)
            fire.gameObject.SetActive(false);
    }
}
