/*
 * Moves a character with the animator's root motion and switches rigidbody gravity from the ground
 * state of two feet. FixedUpdate reads the first two FootPlacementData found under the object.
 * When neither foot is NIL, gravity is off, and the body gets a small upward velocity if both are
 * BOTH or is held still otherwise. If either foot is NIL, gravity comes back on.
 */
using UnityEngine;

public class DZCharController : MonoBehaviour
{
    private Animator m_Animator;
    private Rigidbody m_Rigidbody;
    FootPlacementData[] foots;


    bool bothLegOnGrTrigger;
    float graunDetectOffset = 1;
    // Use this for initialization
    void Start()
    {
        // FixedUpdate indexes [0] and [1], so at least two FootPlacementData children are
        // required.
        foots = GetComponentsInChildren<FootPlacementData>();
        m_Animator = GetComponentInChildren<Animator>();
        m_Rigidbody = GetComponent<Rigidbody>();
        // Enables root motion so the animator produces the deltas applied in OnAnimatorMove.
        m_Animator.applyRootMotion = true;
    }

    void FixedUpdate()
    {
        if (foots[0].onGraund != FootPlacementData.OnGraund.NIL && foots[1].onGraund != FootPlacementData.OnGraund.NIL)
        {
            if (foots[0].onGraund == FootPlacementData.OnGraund.BOTH && foots[1].onGraund == FootPlacementData.OnGraund.BOTH)
                m_Rigidbody.velocity = Vector3.up * 0.10f;
            else
                m_Rigidbody.velocity = Vector3.zero;
            m_Rigidbody.useGravity = false;
        }
        else if (foots[0].onGraund == FootPlacementData.OnGraund.NIL || foots[1].onGraund == FootPlacementData.OnGraund.NIL)
        { m_Rigidbody.useGravity = true; }
    }
    void FixedUpdate1()
    {
        print(foots.Length);
        print(foots[0].GetCurrentFootWeight());
        print(foots[1].GetCurrentFootWeight());
        
        
        Debug.DrawLine(transform.position + transform.up * graunDetectOffset, transform.position + transform.up * graunDetectOffset - transform.up * graunDetectOffset);
        RaycastHit hitInfo;
        if (Physics.Raycast(transform.position + transform.up * graunDetectOffset, -transform.up, out hitInfo, graunDetectOffset + 0.05f, 1<<0))
        {
            var targetPos = hitInfo.point;
            var deltaPos = -transform.position + targetPos;
            float speedMult = 3f;
            if (deltaPos.magnitude * speedMult > Time.fixedDeltaTime)
            {
                m_Rigidbody.velocity = deltaPos * speedMult;
            }
            else
            {
                transform.position = targetPos;
                m_Rigidbody.velocity = Vector3.zero;
            }
            m_Rigidbody.useGravity = false;
        }
        else
        {
            m_Rigidbody.useGravity = true;
        }
    }

    public void OnAnimatorMove()
    {
        // Adds the animator's position and rotation deltas straight to this transform.
        transform.position += m_Animator.deltaPosition;
        transform.rotation = transform.rotation * m_Animator.deltaRotation;
    }
}
