/*
 * Tracks a car's health on top of DestroyableObject and turns collisions into damage.
 * OnCollisionEnter turns the first contact of each collision into damage and passes it to
 * TakeDamage. When health reaches zero, TakeDamage spawns smoke once, ejects any human driver and
 * removes the seat system, and clearing smoke marks the car as wrecked. OnDisable then destroys a
 * car whose smoke is null, and OnDestroy plays the explosion and ejects the driver again when
 * health is at or below zero.
 */
using UnityEngine;

public class CarLife : DestroyableObject {
    public Transform explosion;
    public Transform sparks;
    public Transform smoke;

    bool pozhar;

    protected override void Start()
    {
        base.Start();
    }
    public override void RestoreHealth()
    {
        base.RestoreHealth();
    }
    public override void RestoreHealth(float count)
    {
        base.RestoreHealth(count);
    }
    public override void RestoreHealthPercentage(float p)
    {
        base.RestoreHealthPercentage(p);
    }
    /// <summary>To take damage</summary>
    public override void TakeDamage(float damage)
    {
        base.TakeDamage(damage);
        // smoke also works as a once-only flag: it is set to null right after spawning, so later
        // hits at zero health spawn nothing more.
        if (CurrentHealth <= 0 && smoke)
        {
            Transform child = Instantiate(smoke, transform.position + transform.forward, transform.rotation);
            // Parenting the smoke to the car makes it follow the wreck and go with it when the car
            // is destroyed.
            child.SetParent(transform);
            smoke = null;
            CarSeatsSystem cs = GetComponentInChildren<CarSeatsSystem>();//есть в префабе
            if (cs && cs.HumanDriver)
                cs.HumanDriver.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SitInCar(null, false);
            // The seat system is removed after 2 seconds, so the wreck can no longer be entered.
            Destroy(cs, 2);
        }
    }
    void OnDisable()
    {
        // smoke is null after the wreck spawned its smoke or when none was assigned; in both cases
        // disabling the car destroys it.
        if (smoke == null)
        {
            Destroy(gameObject);
        }
    }
    public override void DestroyObject()
    {
        base.DestroyObject();
    }
    void OnCollisionEnter(Collision c)
    {
        foreach (var item in c.contacts)
        {
            float damage = 0;

            // Against a moving body, damage is relative speed times the other body's mass divided
            // by 1000: 10 m/s and 1500 kg give 15. Against a body without a Rigidbody it is this
            // car's speed halved: 20 m/s gives 10.
            if (item.otherCollider.GetComponent<Rigidbody>())
                damage = (item.otherCollider.GetComponent<Rigidbody>().velocity - GetComponent<Rigidbody>().velocity).magnitude * item.otherCollider.GetComponent<Rigidbody>().mass / 1000;
            else // if collided with a static environment object
                damage =  GetComponent<Rigidbody>().velocity.magnitude /2;

            TakeDamage(damage);

            // Sparks appear only for hits above 5 damage and are removed after half a second.
            if (damage > 5 && sparks) Destroy(Instantiate(sparks, item.point, sparks.rotation).gameObject, 0.5f);
            // Only the first contact point is used, so a collision with many contacts deals damage
            // once.
            break;
        }
    }

    protected override void OnDestroy()
    {
        // OnDestroy also runs when a healthy car is removed; the health check keeps those cars
        // from exploding.
        if (CurrentHealth <= 0 && explosion)
        {
            CarSeatsSystem cs = GetComponentInChildren<CarSeatsSystem>();//есть в префабе
            if (cs && cs.HumanDriver)
                cs.HumanDriver.GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().SitInCar(null, true);
            Transform t = Instantiate(explosion, transform.position, transform.rotation);
            Destroy(t.gameObject, 2f);
        }
    }
}
