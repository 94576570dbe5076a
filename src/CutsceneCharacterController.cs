/*
 * Drives a character during cutscenes: a NavMeshAgent moves it, the Animator's Forward parameter
 * follows the agent's speed each frame, and the held weapon hangs from a hand bone. The weapon has
 * no update of its own; LateUpdate ticks it once per physics step, and only while a RagdollHelper
 * is present and reports the character as not ragdolled. Shoot and StopShooting therefore only
 * switch its firing state.
 */
using UnityEngine;
using UnityEngine.AI;

public class CutsceneCharacterController : MonoBehaviour
{
    NavMeshAgent navMeshAgent;
    Animator animator;

    public Weapon currentWeapon;
    public Transform boneForWeapon;
    float lastFixedTime;

    RagdollHelper m_ragdolThis;

    int _hashForward;

    void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        m_ragdolThis = GetComponent<RagdollHelper>();
        // Without an assigned bone, the weapon goes to the humanoid rig's right hand.
        if (boneForWeapon == null) boneForWeapon = animator.GetBoneTransform(HumanBodyBones.RightHand);
        // Root motion is off, so only the NavMeshAgent moves the transform.
        animator.applyRootMotion = false;
        _hashForward = Animator.StringToHash("Forward");
    }

    public void SetDestination(Vector3 target)
    {
        navMeshAgent.SetDestination(target);
    }

    public void Aim(Vector3 target)
    {
        // The target's height is replaced with the character's own, so LookAt turns it only about
        // the vertical axis and never tilts it.
        Vector3 t = new Vector3(target.x, transform.position.y, target.z);
        transform.LookAt(t);
    }

    public void Stop()
    {
        navMeshAgent.Stop();
    }

    void Update()
    {
        animator.SetFloat(_hashForward, navMeshAgent.velocity.magnitude);
    }

    void LateUpdate()
    {
        if (Time.fixedTime > lastFixedTime) //filter! (LateUpdate can be called many times between fixedTimes)
        {
            lastFixedTime = Time.fixedTime;
            // Without a RagdollHelper the weapon is never updated, so Shoot has no effect.
            if (m_ragdolThis && !m_ragdolThis.ragdolled)
                if (currentWeapon) currentWeapon.ManualUpdate(Time.fixedDeltaTime);
        }
    }

    public void Shoot()
    {
        if (currentWeapon)
        {
            // Ammo is refilled, so cutscene fire does not run dry; LateUpdate keeps firing until StopShooting.
            currentWeapon.WeaponAmmo = 99;
            currentWeapon.StartAttack(0);
        }
    }

    public void StopShooting()
    {
        if(currentWeapon)
            currentWeapon.StopAttack();
    }

    public void SetCurrentWeapon(Weapon.WeaponID weapon)
    {
        // The old weapon object is destroyed before the new one is made, so only one weapon hangs
        // from the bone.
        if (currentWeapon)
            Destroy(currentWeapon.gameObject);
        Weapon w = WeaponAsset.Instance.GetWeapon(weapon);
        GameObject g = Instantiate(w.gameObject);
        currentWeapon = g.GetComponent<Weapon>();
        currentWeapon.transform.SetParent(boneForWeapon);
        currentWeapon.transform.localPosition = Vector3.zero;
        currentWeapon.transform.localRotation = new Quaternion();
        // The animator's WeaponID float takes the enum's integer value; for example, pistol gives
        // 2.
        animator.SetFloat("WeaponID", (int)currentWeapon.weaponID);
    }
}
