/*
 * Burnable object whose fire damage first uses up its resistance, which Start fills to its
 * maximum, and then its health. Each hit to health reports completion to the parent BaseQuest, and
 * health below zero destroys it.
 */
using UnityEngine;

public class FlameObject : MonoBehaviour, IFire 
{
    [SerializeField]
    private float health;

    private float fireResistance;
    [SerializeField]
    private float maxFireResistance;

    public float MaxFireResistance {
        get {
            return maxFireResistance;
        } 
    }
    public float FireResistance {
        get {
            return fireResistance;
        } set {
            fireResistance = value;
        }
    }

	// Use this for initialization
	void Start () 
    {
        RenewFireResistance();
	}

    public void DealFireDamage(float damage) {
        // Example: resistance 5 and damage 8 leave resistance at -3 with no health lost; the next
        // call reaches health.
        if (fireResistance > 0f)
            fireResistance -= damage;
        else {
            health -= damage;
            GetComponentInParent<BaseQuest>().Completed(true);
            if (health < 0f)
                Destroy(gameObject);
        }
        
    }

    public void RenewFireResistance() {
        fireResistance = maxFireResistance;
    }
}
