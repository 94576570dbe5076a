using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThrowingWeapon : Weapon
{

    public GameObject itemPrefab;

    public GameObject itemMesh;

    public float throwingTimeOffset;

    public Vector3 missileDirection;
    public float missileVelocityMagnitude;

    AudioSource audioSource;

    public ThrowingWeapon()
	{
	}

    public override void Start()
    {
        base.Start();
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Stamina is consumed even when out of ammo.
    /// </summary>
    public override void SingleAttack(float strength)
    {
        //setup useful stats each shooting
        OnStaminaConsumingMethod();        
        //out of ammo? break method!
        if (weaponAmmo == 0)
            return;
        // Missile spawns 0.3 units ahead of the holder to avoid hitting them.
        weaponAmmo -= bulletsConsumedPerShot;

        //make and play shot sound
        audioSource.Stop();
        audioSource.Play();

        Vector3 missileStartPos = transform.position;

        var missile = Instantiate(itemPrefab, missileStartPos + transform.root.forward * 0.3f, Quaternion.identity);
        // missileDirection is in the holder's local axes: x right, y up, z forward, scaled by
        // missileVelocityMagnitude.
        missile.GetComponent<Rigidbody>().velocity = (missileDirection.x * transform.root.right + missileDirection.y * transform.root.up + missileDirection.z * transform.root.forward) * missileVelocityMagnitude;
    }


    public override void StartAttack(float strength)
    {
        base.StartAttack(strength);
    }

    /// <summary>
    /// Restores the mesh in case the attack stopped while it was hidden.
    /// </summary>
    public override void StopAttack()
    {
        base.StopAttack();
        ShowWeapon();
    }

    /// <summary>
    /// Each cycle waits throwingTimeOffset, throws, hides the mesh for shootingFrequency, then
    /// shows it again.
    /// </summary>
    public override IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
            //no ammo? reload!
            if (weaponAmmo == 0 && bulletsConsumedPerShot != 0)
            {
                OnReloadMethod();

            }
            else
            {
                //wait before attacking
                yield return new WaitForSeconds(throwingTimeOffset);
                //call attack
                SingleAttack(strength);
            }

            //hide weapon
            HideWeapon();

            //wait before next attack
            yield return new WaitForSeconds(shootingFrequency);
            //show weapon
            ShowWeapon();
        }
    }

    protected void HideWeapon()
    {
        itemMesh.SetActive(false);
    }

    protected void ShowWeapon()
    {
        itemMesh.SetActive(true);
    }

}
