/*
 * Base health holder: restoring clamps health to the range 0 to maxHealth, damage is scaled by
 * _damageMultiplier, and reaching zero removes a TargetableObject from the children, pins health
 * at zero and calls DestroyObject. Subscribers to OnHealthChanged receive the current and maximum
 * health after each change.
 */
using UnityEngine;
using System;

public class DestroyableObject : MonoBehaviour
{
    public float currentHealth = 100;
    [SerializeField]
    private float maxHealth = 100;
    public bool destroyGOAfterDeath = true;
    public float destroyTime = 3;

    [SerializeField]
    protected float _damageMultiplier = 1;

    public event Action<float, float> OnHealthChanged;

    public float CurrentHealth
    {
        get { return currentHealth; }
    }
    public float MaxHealth
    {
        get { return maxHealth; }
        set { maxHealth = value; }
    }

    // Use this for initialization
    protected virtual void Start ()
    {
        RestoreHealth ();
	}

    protected virtual void OnDestroy ()
    {

    }

    public virtual void RestoreHealth ()
    {
        currentHealth = maxHealth;

        currentHealth = Mathf.Clamp (currentHealth, 0, MaxHealth);

        if (OnHealthChanged != null)
            OnHealthChanged (currentHealth, maxHealth);
    }

    public virtual void RestoreHealth (float count)
    {
		// Health can go over maximum before the clamp below pulls it back, so large counts simply
		// fill to maximum.
		currentHealth += count;

		currentHealth = Mathf.Clamp (currentHealth, 0, MaxHealth);

        if (OnHealthChanged != null)
            OnHealthChanged (currentHealth, maxHealth);
    }

    public virtual void RestoreHealthPercentage(float p)
    {
        this.RestoreHealth(this.maxHealth * p);
        
        if (OnHealthChanged != null)
            OnHealthChanged (currentHealth, maxHealth);
    }

    public virtual void TakeDamage (float damage)
    {
        if (!this.IsInvincible())
        {
            currentHealth -= damage * this._damageMultiplier;

        // Any hit that leaves health at or below zero calls DestroyObject, including hits after
        // death.
        if (currentHealth <= 0)
        {
            if (GetComponentInChildren <TargetableObject> ())
                Destroy(GetComponentInChildren <TargetableObject> ());
            
            currentHealth = 0;
            DestroyObject ();
        }

        if (OnHealthChanged != null)
            OnHealthChanged (currentHealth, maxHealth);
        }
    }

    public virtual void TakeDamage (float damage, GameObject damageSource)
    {
        if (!this.IsInvincible())
        this.TakeDamage(damage);
    }

    /// <summary>
    /// This check is private, so subclasses with their own IsInvincible do not change the result
    /// here.
    /// </summary>
    private bool IsInvincible()
    {  return false;
    }

    public virtual void DestroyObject ()
    {
        if (destroyGOAfterDeath)
        Destroy (gameObject, destroyTime + ((destroyTime != 0) ? UnityEngine.Random.value : 0));
    }
}
