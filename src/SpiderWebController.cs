/*
 * Throws a web from its owner after a serialized delay. ThrowWeb schedules Throw, which detaches
 * the object, reads the root's forward direction and ensures a gravity-free, non-kinematic
 * rigidbody and collider.
 */
using UnityEngine;

public class SpiderWebController : MonoBehaviour
{
    [SerializeField]
    private float _throwTimeOffset;
    Collider _collider;
    Rigidbody _rigidbody;
    Transform _owner;
    Vector3 _direction = Vector3.zero;

    public void ThrowWeb()
    {
        // Throw is called by name, so renaming it stops the throw without an error.
        Invoke("Throw", _throwTimeOffset);
    }

    void Throw()
    {
        // The root must be read before unparenting, because a detached object is its own root.
        _owner = transform.root;
        transform.parent = null;

        _direction = ChooseDirection();

        if (_collider == null)
        {
            _collider = this.gameObject.AddComponent<SphereCollider>();
            _collider.isTrigger = true;
        }

        if (_rigidbody == null)
        {
            _rigidbody = this.gameObject.AddComponent<Rigidbody>();
            _rigidbody.useGravity = false;
            _rigidbody.angularDrag = 0;
        }
        
        _rigidbody.isKinematic = false;
        // This overrides the trigger flag set at creation, so the web ends as a solid collider.
        _collider.isTrigger = false;          
    }

    Vector3 ChooseDirection()
    {                  
        return _owner.transform.forward;
    }
}
