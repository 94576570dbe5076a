/*
 * Holds a character's health on top of DestroyableObject and keeps static lists of the enabled
 * characters and their transforms. A static difficulty value shared by all characters divides the
 * damage that non-player characters take. It is loaded from PlayerPrefs when the player starts and
 * saved when the player is destroyed. It rises 2% each time a non-player dies to damage traced
 * back to the player, and falls to 80% when the player dies, always within 0.3 to 2. Hits flow
 * from the knock-down overload to the source overload, which records the source and raises the
 * damage event, then to the plain overload, which scales the damage and passes it to the base
 * class.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityStandardAssets.Characters.ThirdPerson;

/// <summary>
/// Contains pedestrian`s character health.
/// </summary>

public class CharLife : DestroyableObject, IFire {

    /// <summary>
    /// PlayerPrefs key under which the shared difficulty value is read and written.
    /// </summary>
    private const string DifficultyStringParam = "GameDifficultyParam";

    [SerializeField] private int _rewardMoney = 100;

    /// <summary>
    /// Divisor for damage dealt to non-player characters; at 2, a 30-point hit arrives at the base
    /// class as 15 before the damage multiplier.
    /// </summary>
    private static float _difficultyParam = 1;

    /// <summary>
    /// Destroyed entries compare equal to null under Unity's equality, and OnEnable fills such
    /// slots before appending.
    /// </summary>
    public static List<CharLife> charlifes = new List<CharLife> ();
    public static List<Transform> charls = new List<Transform>();

    /// <summary>
    /// Starts at 0, so fire damage goes straight to health until RenewFireResistance fills it.
    /// </summary>
    private float fireResistance;
    public float maxFireResistance = 50;
    private bool isPlayer = false;

    #region Fire
    
    public float MaxFireResistance
    {
        get { return maxFireResistance; }
    }

    public float FireResistance
    {
        get { return fireResistance; }
        set { fireResistance = value; }
    }

    #endregion

    public bool IsPlayer
    {
        get { return isPlayer; }
    }

    private GameObject _lastDamageSource;

    private void OnDestroy()
    {
        // Only the player's instance saves the value, so it persists between sessions through the
        // player object.
        if (isPlayer)
            PlayerPrefs.SetFloat(DifficultyStringParam, _difficultyParam);
    }

    private void OnEnable()
    {
        // Reuse the first null slot before appending, so the lists do not grow with entries for
        // destroyed characters.
        bool found = false;
        int len = charlifes.Count;
        for (int i = 0; i < len; ++i)
        {
            if (charlifes [i] == null)
            {
                charlifes [i] = this;
                found = true;
                break;
            }
        }
        if (!found)
            charlifes.Add (this);

        found = false;
        len = charls.Count;
        for (int i = 0; i < len; ++i)
        {
            if (charls [i] == null)
            {
                charls [i] = transform;
                found = true;
                break;
            }
        }
        if (!found)
            charls.Add (transform);
    }

    private void OnDisable()
    {
        if (charlifes.Contains (this))
            charlifes.Remove (this);
        if (charls.Contains (transform))
            charls.Remove (transform);
    }

    // Use this for initialization
    protected override void Start ()
    {
        // The base Start fills health to maximum and raises OnHealthChanged.
        base.Start();
        transform.SetParent (null);
        // isPlayer is only set here, so any damage taken before Start is scaled as for a
        // non-player.
        isPlayer = gameObject.CompareTag("Player");

        if (isPlayer)
            _difficultyParam = PlayerPrefs.GetFloat(DifficultyStringParam, 1);

        // attach a target for NPC
        if (GetComponent<Animator>() && GetComponent<Animator>().isHuman)
            GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine).gameObject.AddComponent<TargetableObject>();
	}

    /// <summary>
    /// Restores health on some percentage
    /// </summary>
    public override void RestoreHealthPercentage(float p)
    {
        base.RestoreHealthPercentage(p);
    }

    public override void RestoreHealth (float count)
    {
        base.RestoreHealth (count);
    }

    public override void RestoreHealth ()
    {
        base.RestoreHealth ();
    }

    public override void  DestroyObject()
    {
        base.DestroyObject();

        // The death event is raised before the component check, so it fires even when the method
        // returns early below.
        if (NPCEventMaster.Instance.OnNPCDied != null)
            NPCEventMaster.Instance.OnNPCDied(this);
        if( GetComponent<GTAThirdPersonCharacter>() )
        {
            GetComponent<GTAThirdPersonCharacter> ().SetIsStandable (false);
        }
        else
        {
            // Without the third-person character component, the method stops here and skips the
            // difficulty change and the gold reward.
            return;
        }
        if (!isPlayer)
        {
            // The root's tag is checked, so damage from any child of the player object counts; for
            // example 1.0 becomes 1.02 and can never exceed 2.
            if (_lastDamageSource && _lastDamageSource.transform.root.gameObject.CompareTag("Player"))
                _difficultyParam = Mathf.Clamp(_difficultyParam * 1.02f, 0.3f, 2);

            //Destroy all scripts
            GetComponent<Collider>().enabled = false;
            // Removing AI, control, movement and physics, and disabling the animator, leaves the
            // body to the ragdoll when one is present.
            Destroy(GetComponent <AICharacter> ());
            Destroy( GetComponent <GTAThirdPersonUserControl> ());
            Destroy( GetComponent <GTAThirdPersonCharacter> ());
            GetComponent <Animator> ().enabled = false;
            Destroy (GetComponent <Rigidbody> ());
            if( GetComponentInChildren <RagdollEnabler> () )
            {
                GetComponentInChildren <RagdollEnabler>().ActivateRagdoll();
            }
            GetComponent <GTAThirdPersonCharacter> ().SetIsStandable (false);
        }

        if (isPlayer)
            _difficultyParam = Mathf.Clamp(_difficultyParam * 0.8f, 0.3f, 2);
        else
        {
            if (_lastDamageSource && _lastDamageSource.transform.root.gameObject.CompareTag("Player"))
                AchievementsManager.AddGold(_rewardMoney);
        }
    }

    public override void TakeDamage (float damage)
    {
        if (!this.IsInvincible())
        {
            // Only non-players are scaled, so the player always takes full damage regardless of
            // difficulty.
            if (!isPlayer)
                damage /= _difficultyParam;
            base.TakeDamage(damage);
        }
    }
    
    public override void TakeDamage (float damage, GameObject damageSource)
    {
        if (!this.IsInvincible())
        {
            _lastDamageSource = damageSource;
            // The event is raised before damage is applied and only while health is above zero, so
            // hits on a dead character do not raise it.
            if (NPCEventMaster.Instance.OnNPCDamaged != null && CurrentHealth > 0.0f)
                NPCEventMaster.Instance.OnNPCDamaged (this, damageSource);
            TakeDamage(damage);
        }
    }

    public void TakeDamage(float damage, GameObject damageSource, float knockDownProbability)
    {
        if (!this.IsInvincible())
        {
            this.TakeDamage(damage, damageSource);
            // The chance is the probability times the damage multiplier; 0.5 with a multiplier of
            // 1 knocks down about half the time, and otherwise one of five hit animations (index 0
            // to 4) plays.
            if (Random.value < knockDownProbability * this._damageMultiplier && GetComponent<GTAThirdPersonCharacter> ())
            {
                GetComponent<GTAThirdPersonCharacter> ().SetIsStandable (false);
            }
            else
            {
                GetComponent<Animator>().SetFloat("TakeHitIndex", Random.Range(0,5));
                GetComponent<Animator>().SetTrigger("ResivePunch");
            }
        }
    }

    private bool IsInvincible()
    {
        // The ads manager decides invincibility, so all three TakeDamage overloads here ignore
        // every hit while it returns true.
        return AdsManager.IsInvincible();
    }

    #region implemetation of the "IFire" interface

    /// <summary>
    /// Applying damage from fire
    /// </summary>
    /// <param name="damage"></param>
    public void DealFireDamage(float damage)
    {
        // While any resistance remains, the whole hit goes to resistance: with 10 left, a 30-point
        // hit leaves -20 and no health loss, and the next hit reaches health.
        if (FireResistance > 0)
            FireResistance -= damage;
        else
            TakeDamage(damage);
    }

    /// <summary>
    /// Restores fire resistance
    /// </summary>
    public void RenewFireResistance()
    {
        FireResistance = MaxFireResistance;
    }

    #endregion


    void OnCollisionEnter(Collision c)
    {
        // Only the first contact is used, because the loop returns after it.
        foreach (var contact in c.contacts)
        {
            float impactForce = 0;
            if (contact.otherCollider.transform.root.GetComponent<Rigidbody>())
                impactForce = contact.otherCollider.transform.root.GetComponent<Rigidbody>().velocity.magnitude * contact.otherCollider.transform.root.GetComponent<Rigidbody>().mass / 1000;
            else
                impactForce = GetComponent<Rigidbody>().velocity.magnitude / 2;

            if (impactForce > 5)
                TakeDamage(impactForce, c.collider.gameObject, 1);
            return;
        }
    }
}
