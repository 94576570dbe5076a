/*
 * Each physics step, sets Detect to whether any collider on the layers in mask overlaps a sphere
 * of the given radius centred five units ahead along the object's forward axis; the editor gizmo
 * draws that same sphere.
 */
using UnityEngine;

public class AICarTrigger : MonoBehaviour
{
    private bool _detect;

    public bool Detect
    {
        get { return _detect; }
        set { _detect = value; }
    }

    public LayerMask mask;

    [SerializeField, Range(0, 100)]
    public float stoppingChance;

    [SerializeField]
    public float radius = 3;

    void FixedUpdate()
    {
        _detect = Check();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position + (transform.forward * 5), radius);
    }

    bool Check()
    {

        // The centre and radius match OnDrawGizmos, so the green sphere shows the real test area;
        // with the default radius 3, the test covers 2 to 8 units ahead.
        Collider[] results = Physics.OverlapSphere(transform.position + (transform.forward * 5), radius, mask.value);
        if (results.Length > 0)
            return true;

        return false;
    }
}
