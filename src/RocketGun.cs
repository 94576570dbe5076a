using UnityEngine;

public class RocketGun : RangedWeapon
{
    public Transform explosion;
    [SerializeField]
    private RocketOneShoot _rocketPrefub;

    public RocketGun() { }


    /// <summary>
    /// Fires a physical rocket instead of hitscan; damage comes from its explosion.
    /// </summary>
    public override void SingleAttack(float strength)
    {
        //setup useful stats each shooting
        OnStaminaConsumingMethod();
        //out of ammo? break method!
        if (weaponAmmo == 0)
            return;
        weaponAmmo -= bulletsConsumedPerShot;

        //make and play shot sound
        audioSource.Stop();
        audioSource.Play();
        //make and turn the fire on
        fire.gameObject.SetActive(true);
        Invoke("FireOff", 0.1f);

        
        var rocket = Instantiate(_rocketPrefub.transform, fireSpot.position, fireSpot.rotation);
        // Source is passed to the explosion to credit the shooter.
        rocket.GetComponent<RocketOneShoot>().Source = gameObject;
    }
}
