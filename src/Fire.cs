/*
 * Burning area that damages every IFire object it overlaps and destroys itself after lifeTime
 * seconds. Once a target's resistance is used up, it copies itself onto that target.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Fire : MonoBehaviour
{
    public float damage;

    public float lifeTime;

    private float currentLifeTime;

    void Start()
    {
        
    }

	void Update () 
    {
        currentLifeTime += Time.deltaTime;

        if (lifeTime < currentLifeTime)
            Destroy(gameObject);
	}

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.GetComponent<IFire>() != null)
        {
            // Damage is dealt once per OnTriggerStay call, so it scales with the number of physics
            // steps, not with seconds.
            other.gameObject.GetComponent<IFire>().DealFireDamage(damage);
            // Spreads once resistance is used up, and only if the target holds no Fire yet.
            if (other.gameObject.GetComponent<IFire>().FireResistance <= 0f) {
                if (other.transform.GetComponentsInChildren<Fire>().Length == 0) {
                    // The copy is made at the origin, then parented and zeroed so that it sits at
                    // the target's pivot.
                    var f = Instantiate(gameObject, Vector3.zero, Quaternion.identity);
                    f.transform.SetParent(other.gameObject.transform);
                    f.transform.localPosition = Vector3.zero;
                }
            }


        }
    }
}
