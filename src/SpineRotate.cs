/*
 * After animation, bends this bone by ang_cur about axis. In machine-gun mode, while alive and not
 * ragdolled, the angle is ang_kof; otherwise it halves toward zero each frame.
 */
using UnityEngine;

public class SpineRotate : MonoBehaviour 
{
	Animator antr;
    CharLife cl;
    float ang_cur;
    RagdollHelper rdhlper;
    public Vector3 axis = Vector3.right;
    public float ang_kof = -70f;

    void Start()
    {
        rdhlper = GetComponentInParent<RagdollHelper>();
        antr = transform.root.GetComponent<Animator>();
        cl = transform.root.GetComponent<CharLife>();
        
    }
    void LateUpdate()
    {
        ang_cur /= 2;
        if (antr.GetBool("MachineGunMode") && cl.CurrentHealth > 0 && !rdhlper.ragdolled)
            ang_cur = ang_kof;
        transform.rotation *= Quaternion.AngleAxis(ang_cur, axis.normalized);
    }
}
