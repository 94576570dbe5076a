/*
 * Moves an AI character toward a stored target point and makes it flee when the hero comes near.
 * Start caches the character and the hero and spawns the defenders. FixedUpdate steers toward
 * target_pos on every physics step, but only once per interval does it clear a reached target and,
 * when idle with the hero inside scareDistance, send the defenders after the hero and pick a flee
 * point. Vector3.zero stands for "no target" throughout, which is why GetWayPoint returns it on
 * failure.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;

public class AIPresidentController : MonoBehaviour {

    public GTAThirdPersonCharacter character { get; private set; }
    Transform mainHero;

    public GameObject defenderPrefab;
    public int numberOfDefenders;
    List<AICharacter> defendersAIs;

    public float scareDistance;

    float t1;
    float interval = 1.0f;
    float speed = 0.3f;

    Vector3 target_pos;
    /// <summary>
    /// Flee distance: the first try uses the full 25 units, and random retries use 20% to 100% of
    /// it, which is 5 to 25 units.
    /// </summary>
    float new_target_dist = 25;

    public bool fighting_mode_ai;
    public Transform target_for_attake;
    public bool Fighting_mode_ai
    {
        get { return fighting_mode_ai; }
    }

    // Use this for initialization
    void Start () {
        speed = 0.3f;
        character = GetComponent<GTAThirdPersonCharacter>();
        target_pos = Vector3.zero;
        // A random start in [0, interval) spreads out the moment when several controllers
        // re-evaluate.
        t1 = interval * Random.value;
        mainHero = CharParameters_Kostil.inst.gameObject.transform;
        InstantiateDefenders();
    }

    public void SetTarget(Transform t)
    {
        target_pos = t.position;
    }

    public void SetTarget(Vector3 t)
    {
        target_pos = t;
    }

    void FixedUpdate () {
        if (character)
        {
            // With no target the character gets a zero move, so it stands still.
            if (target_pos != Vector3.zero)
            {
                Vector3 m = target_pos - transform.position;
                // Flattened so that a height difference changes neither the direction nor the
                // slow-down check.
                m.y = 0;
                // Within 1.5 units the character moves at half speed: 0.45 instead of 0.9 with
                // speed 0.3.
                if (m.magnitude < 1.5f)
                    character.Move(m.normalized * speed * 1.5f, false, false);
                else
                    character.Move(m.normalized * speed * 3f, false, false);
            }
            else
                character.Move(Vector3.zero, false, false);
        }

        t1 += Time.fixedDeltaTime;
        if (t1 < interval)
            return;
        t1 = 0;

        // A target within 1 unit counts as reached and is cleared, so a new one can be chosen
        // below.
        if ((target_pos-transform.position).magnitude<1f)
            target_pos = Vector3.zero;

        if (target_pos == Vector3.zero)
            if ((mainHero.transform.position-transform.position).magnitude< scareDistance)
            {
                SetAttackForDefenders();
                // The first try heads straight away from the hero.
                target_pos = GetWayPoint((-mainHero.transform.position + transform.position).normalized, new_target_dist);

                int i = 0;
                // If that direction is blocked, up to 10 random horizontal directions are tried;
                // if all fail, the target stays zero and the search repeats next interval.
                while (target_pos == Vector3.zero && i < 10)
                {
                    i++;
                    target_pos = GetWayPoint(new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized, new_target_dist * Random.Range(.2f, 1f));
                }
                
            }
      

    }

    Vector3 GetWayPoint(Vector3 dir, float dist = 20f)
    {
        // The ray starts 1 unit above the feet, and any hit within dist rejects the direction.
        if (Physics.Raycast(transform.position+ Vector3.up, dir, dist))
        {
            return Vector3.zero;
        }
        else
        {
            RaycastHit hit;
            // It then probes 2 units down from the far end and accepts the point only if the hit
            // object's root is named "Terrain".
            if (Physics.Raycast(transform.position+ Vector3.up + dir * dist , Vector3.down, out hit, 2f))
            {
                if (hit.collider.transform.root.name == "Terrain")
                    return hit.point;
            }
        }
        return Vector3.zero;
    }

    void SetAttackForDefenders()
    {
        
        foreach (AICharacter e in defendersAIs)
        {
            e.Attack(mainHero);
        }

    }

    void InstantiateDefenders()
    {
        defendersAIs = new List<AICharacter>();
        for (int i = 0; i < numberOfDefenders; i++)
        {
            // Random.Range with ints excludes its maximum, so the offsets are -5 to 4 on x and z.
            Vector3 dis = transform.position + new Vector3(Random.Range(-5, 5), 0, Random.Range(-5, 5));
            
            GameObject gd = Instantiate(defenderPrefab, dis, Quaternion.identity);

            defendersAIs.Add(gd.GetComponent<AICharacter>());
        }
    }
}
