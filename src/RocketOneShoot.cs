/*
 * Projectile that flies forward at 50 units per second in physics steps. On a hit, or after 5
 * seconds, it spawns an explosion, passes on Source, and destroys the explosion after 2 seconds
 * and itself.
 */
using UnityEngine;

public class RocketOneShoot : MonoBehaviour 
{
    [SerializeField]
	private Transform _explosion;
    private const float _speed = 50f;
    private GameObject _source;
    private float _lifeTime = 5;

    public GameObject Source {
        get {
            return _source;
        }
        set {
            _source = value;
        }
    }

    void Start () 
	{
        
	}
	
    void FixedUpdate()
    {
        RaycastHit hit;

        // The ray covers exactly this step's travel, 1 unit at a 0.02 s step, so the rocket cannot
        // pass through thin colliders.
        if (Physics.Raycast(transform.position, transform.forward, out hit, _speed*Time.fixedDeltaTime))
        {
            Transform ex = Instantiate(_explosion, hit.point, Quaternion.identity);
            ex.GetComponent<ExplosionDamage>().Source = Source;
            Destroy(ex.gameObject, 2f);
            Destroy (gameObject);
        }

        // Destroy takes effect at the end of the frame, so these lines still run in the step of a
        // hit.
        transform.position +=transform.forward*_speed*Time.fixedDeltaTime;
        _lifeTime -= Time.fixedDeltaTime;
        if(_lifeTime<0)
        {
            Transform ex = Instantiate(_explosion, transform.position, Quaternion.identity);
            ex.GetComponent<ExplosionDamage>().Source = Source;
            Destroy(ex.gameObject, 2f);
            Destroy (gameObject); 
        }
    }
}
