/*
 * Turns this object's Collider back on every frame, overriding anything that disables it.
 */
using UnityEngine;

public class ColliderEnablerKostil : MonoBehaviour
{
    private Collider _collider;

    void Start()
    {
        _collider = GetComponent<Collider>();
    }

    void Update()
    {
        _collider.enabled = true;
    }
}
