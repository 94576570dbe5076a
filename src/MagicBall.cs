/*
 * A projectile that, once thrown, moves each frame along a direction in its own local space. It
 * damages the first character root it touches other than the thrower's, then shows its explosion
 * and removes itself. It is destroyed lifeTime seconds after spawning, ten by default, whether or
 * not it hits.
 */
using UnityEngine;

public class MagicBall : MonoBehaviour {
    [SerializeField]
    private GameObject goExplosion;
    [SerializeField]
    private GameObject[] gosSheres;
    private bool isThrow;
    private float lastTime;

    private Transform _self;
    private bool _isAccessTrigger;

    [SerializeField]
    private float _damage = 10;
    [SerializeField]
    private Vector3 _direction = Vector3.forward;
    [SerializeField]
    private float _speed = 1f;

    float timeDestroy = 10f;
    private void StateGos(bool state)
    {
        foreach (var go in gosSheres)
        {
            go.SetActive(false);
        }
    }
    private void Update()
    {
        if (isThrow)
            transform.Translate(_direction * Time.deltaTime * _speed);

        // lastTime counts from spawn, not from Throw, so time spent before the throw shortens the
        // flight.
        lastTime += Time.deltaTime;

        if(lastTime >= timeDestroy)
        {
            Destroy(gameObject);
        }
    }
    public void Throw(Vector3 direction, float speed, Transform self, float lifeTime)
    {
        _direction = direction;
        _speed = speed;
        isThrow = true;
        timeDestroy = lifeTime;
        _self = self;
        _isAccessTrigger = true;
    }

    private void OnTriggerEnter(Collider collision)
    {
        // _isAccessTrigger stays false until Throw, so contacts before the throw are ignored.
        // Comparing roots skips every collider in the thrower's hierarchy.
        if (collision.transform.root != _self && _isAccessTrigger)
        {
            CharLife target = collision.transform.root.GetComponent<CharLife>();
            if (target)
                target.TakeDamage(_damage, _self.gameObject, 0.3f);

            isThrow = false;
            Explosion();
            // The delayed destroy leaves five seconds for the explosion to play, though the
            // lifetime check in Update can remove the object sooner.
            Destroy(gameObject, 5);
        }
    }
    private void Explosion()
    {
        // Disabling the collider stops further trigger events, so damage is dealt once.
        GetComponent<SphereCollider>().enabled = false;
        StateGos(false);
        goExplosion.SetActive(true);
    }
}
