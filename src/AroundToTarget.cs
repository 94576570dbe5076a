/*
 * Each frame turns the object toward the target on the horizontal plane and slides it toward a
 * stored point. SetTarget must be called first, since Update does nothing while the target is
 * null.
 */
using UnityEngine;

public class AroundToTarget : MonoBehaviour
{
    [SerializeField]
    private Transform _target;

    public float testAngle;
    public Vector3 _targetPositon;
    [SerializeField]
    private float _speed = 1;
    // Update is called once per frame
    void Update()
    {
        if (_target == null)
            return;

        Vector3 targetXZ = _target.position;
        // Copying this object's height onto the target point keeps the look rotation level, so
        // only the heading changes.
        targetXZ.y = transform.position.y;
        
        Quaternion targetRotation = Quaternion.LookRotation(targetXZ - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, _speed * Time.deltaTime);

        testAngle = Quaternion.Angle(transform.rotation, targetRotation);

        transform.position = Vector3.MoveTowards(transform.position, _targetPositon, Time.deltaTime * 0.7f);
    }

    public void SetTarget(Transform target, float speed)
    {
        _target = target;
        _speed = speed;
        // The point lies 0.45 units along the target's local down axis and is fixed at call time;
        // Update then moves toward it at 0.7 units per second.
        _targetPositon = target.position + target.rotation * new Vector3(0, -1, 0).normalized * 0.45f;
    }
}
