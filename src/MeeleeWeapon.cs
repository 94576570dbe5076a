/*
 * A melee weapon whose single attack spends stamina and then casts one ray, from one unit above
 * the root, forward for range. It damages and pushes the first hit rigidbody that carries
 * CharLife.
 */
using UnityEngine;
using DG.Tweening;

public class MeeleeWeapon : Weapon
{
	public override void Start () 
	{
        base.Start();
	}

    void Update ()
    {
		
	}

    public override void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();

        Debug.DrawRay(transform.position, transform.root.forward);
        RaycastHit hit;
        if (Physics.Raycast(transform.root.position + Vector3.up, transform.root.forward, out hit, range))
        {
            if (hit.rigidbody != null)
            {
                CharLife damageableFigure = hit.rigidbody.GetComponent<CharLife>();

                if (damageableFigure)
                {
                    // Passes a damage variation of 0.2 to most targets and 0 when the hit object's
                    // root is tagged Player.
                    float charVariationFor_MainChar = 0.2f;

                    if (hit.transform.root.gameObject.CompareTag("Player"))
                    {
                        charVariationFor_MainChar = 0.0f;
                    }

                    damageableFigure.TakeDamage(damage * strength, gameObject, charVariationFor_MainChar);

                    if (hit.rigidbody)
                        hit.rigidbody.AddForce((transform.forward + Vector3.up * 1.0f).normalized * 15000.0f * (strength / 2.0f));
                }
            }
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
}
