/*
 * Provides the base weapon state and firing loop. StartAttack and StopAttack only set the shooting
 * flag, so the owner must call ManualUpdate regularly. ManualUpdate fires SingleAttack at most
 * once per shootingFrequency seconds, or raises OnReloading when ammo is out. Shooting is a
 * coroutine form of the same loop. In the base class, SingleAttack only raises the stamina event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    public enum WeaponID
    {
        noWeapon,
        knife,
        pistol,
        automatic,
        shotgun,
        rocketgun,
        molotov,
        baseBallRed,
        baseBallWood,
        baseBallMetalic,
        fireBall1,
        fireBall2,
        fireBall3,
        fireBall4,
        fireBall5
    }

    public bool shooting, reloading, rotateSpine;
    public WeaponID weaponID;
    protected int weaponAmmo;
    public int maxWeaponAmmo;

    #region PROPERTIES
    public int WeaponAmmo
    {
        get { return weaponAmmo; }
        set { weaponAmmo = value; }
    }
    #endregion

    public float shootingFrequency = 2;
    public int bulletsConsumedPerShot = 1;
    public int bulletsFiredPerShot = 1;

    public float reloadingTime;

    public float range;
    public float damage;
    public float staminaConsuming;

    public event System.Action OnReloading;
    public event System.Action OnStaminaConsuming;

    protected IEnumerator shootingCoroutine;

    public virtual void Start()
    {
    }
    void Update()
    {
    }
    float nextTimeShoot;
    float strangth1;
    /// <summary> Use this method instead Update in main object (Update instead)</summary>
    public void ManualUpdate(float timeDelta)
    {
        if (shooting)
        {
            // A weapon with bulletsConsumedPerShot of 0 never reloads. Unless a listener or
            // override sets reloading, OnReloading is raised on every call while ammo is 0.
            if (weaponAmmo == 0 && bulletsConsumedPerShot != 0)
            {
                if (!reloading)
                    OnReloadMethod();
            }
            else
            {
                if (Time.time > nextTimeShoot)
                {
                    // shootingFrequency is a delay in seconds, not a rate: the default 2 gives one
                    // shot every 2 seconds. The first shot fires at once because nextTimeShoot
                    // starts at 0.
                    nextTimeShoot = Time.time + shootingFrequency;
                    // Ammo is not lowered here; that is left to SingleAttack overrides.
                    SingleAttack(strangth1);
                }
            }
        }
        
    }
    public virtual void StartAttack(float strength)
    {
        // The strength is stored for ManualUpdate, which passes it to every shot.
        strangth1 = strength;
        shooting = true;
    }
    public virtual void StopAttack()
    {
        shooting = false;
    }
    public virtual void SingleAttack(float strength)
    {
        OnStaminaConsumingMethod();
    }
    public virtual IEnumerator Shooting(float strength)
    {
        while (shooting)
        {
            // If ammo is empty and a reload is already under way, the coroutine ends.
            if (weaponAmmo == 0 && bulletsConsumedPerShot != 0)
            {
                if (!reloading)
                {
                    OnReloadMethod();
                    // After the reload wait, the loop still waits shootingFrequency before it
                    // checks again.
                    yield return new WaitForSeconds(reloadingTime);
                }
                else yield break;
            }
            else
            {
                SingleAttack(strength);
            }
            yield return new WaitForSeconds(shootingFrequency);
        }
    }
    protected virtual void OnReloadMethod()
    {
        if (OnReloading != null)
            OnReloading();
    }
    protected virtual void OnStaminaConsumingMethod()
    {
        if (OnStaminaConsuming != null)
            OnStaminaConsuming();
    }
}
