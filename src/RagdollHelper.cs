/*
 * Switches a humanoid between animation and a physics ragdoll, then blends it back. Start builds
 * ragdoll joints if none exist, records every child collider as a body part and leaves the bones
 * kinematic. The ragdolled property drives a three-state machine: true makes bone rigidbodies
 * dynamic and disables the Animator, and false freezes them, records their poses, fires a get-up
 * trigger and enters blendToAnim. The owner must call ManualFixedUpdate each physics step, which
 * keeps the root on the hips while ragdolled and fades the recorded pose into the animation until
 * the state is animated again.
 */
using System.Collections.Generic;
using UnityEngine;
using RootMotion;
using RootMotion.Dynamics;

public class RagdollHelper : MonoBehaviour
{
    private float _ragDollOff;
    /// <summary>
    /// True once more than 1.5 seconds have passed since ragdolled was last set false; turned off
    /// at 10 s, it returns true after 11.5 s.
    /// </summary>
    public bool AccessPushNPC() { return Time.time - _ragDollOff > 1.5f;}

    /// <summary>
    /// animated lets the Animator drive the body, ragdolled lets physics drive it, and blendToAnim
    /// has the Animator back on while the stored ragdoll pose fades out.
    /// </summary>
    enum RagdollState
    {
        animated, ragdolled, blendToAnim
    }

    public class BodyPart
    {
        public Transform transform;
        /// <summary>
        /// World-space pose captured the moment ragdolling ends, used as the starting point of the
        /// blend.
        /// </summary>
        public Vector3 storedPosition;
        public Quaternion storedRotation;
    }

    /// <summary>
    /// Public, but Start overwrites it with 0.
    /// </summary>
    public float ragdollToMecanimBlendTime = 0.5f;
    /// <summary>
    /// Length of the window after ragdolling ends in which the root is turned to match the way the
    /// body lay.
    /// </summary>
    float mecanimToGetUpTransitionTime = 0.05f;
    float ragdollingEndTime = -100;
    List<BodyPart> bodyParts = new List<BodyPart>();

    RagdollState state = RagdollState.animated;
    Vector3 ragdolledHipPosition, ragdolledHeadPosition, ragdolledFeetPosition;
    Animator anim;

    Transform hips;

    public bool ragdolled
    {
        get
        {
            // Reads true in both ragdolled and blendToAnim, so a character still getting up counts
            // as ragdolled.
            return state != RagdollState.animated;
        }
        set
        {
            // Every false assignment stamps the time, even when the state does not change.
            if (!value)
                _ragDollOff = Time.time;

            if (value == true)
            {
                // Only the animated state can enter ragdoll; setting true during blendToAnim does
                // nothing.
                if (state == RagdollState.animated)
                {
                    setKinematic(false);
                    anim.enabled = false;
                    state = RagdollState.ragdolled;
                }
            }
            else
            {
                if (state == RagdollState.ragdolled)
                {
                    setKinematic(true);
                    ragdollingEndTime = Time.fixedTime;
                    anim.enabled = true;
                    state = RagdollState.blendToAnim;
                    foreach(var part in bodyParts)
                    {
                        // Poses are recorded before the Animator takes over, so the blend starts
                        // from where the body lay.
                        part.storedRotation = part.transform.rotation;
                        part.storedPosition = part.transform.position;
                    }
                    ragdolledFeetPosition = 0.5f * (anim.GetBoneTransform(HumanBodyBones.LeftFoot).position + anim.GetBoneTransform(HumanBodyBones.RightFoot).position);
                    ragdolledHeadPosition = anim.GetBoneTransform(HumanBodyBones.Head).position;
                    ragdolledHipPosition = anim.GetBoneTransform(HumanBodyBones.Hips).position;

                    // A hips forward axis pointing up means the body lies on its back.
                    if (anim.GetBoneTransform(HumanBodyBones.Hips).forward.y > 0)
                        anim.SetTrigger("GetUpFromBack");
                    else
                        anim.SetTrigger("GetUpFromBelly");
                }
            }
        }
    }

    void setKinematic(bool newValue, bool dontMoveRoot=false)
    {
        // Slot 0 holds the root rigidbody and slots 1 to 11 hold bone rigidbodies; slot 6 takes
        // the spine or, failing that, the chest.
        Component[] comp = new Component[12];

        comp[0] = GetComponent(typeof(Rigidbody));
        comp[1] = anim.GetBoneTransform(HumanBodyBones.Hips).GetComponent(typeof(Rigidbody));
        comp[2] = anim.GetBoneTransform(HumanBodyBones.LeftUpperLeg).GetComponent(typeof(Rigidbody));
        comp[3] = anim.GetBoneTransform(HumanBodyBones.RightUpperLeg).GetComponent(typeof(Rigidbody));
        comp[4] = anim.GetBoneTransform(HumanBodyBones.LeftLowerLeg).GetComponent(typeof(Rigidbody));
        comp[5] = anim.GetBoneTransform(HumanBodyBones.RightLowerLeg).GetComponent(typeof(Rigidbody));
        comp[7] = anim.GetBoneTransform(HumanBodyBones.Head).GetComponent(typeof(Rigidbody));
        comp[8] = anim.GetBoneTransform(HumanBodyBones.LeftUpperArm).GetComponent(typeof(Rigidbody));
        comp[9] = anim.GetBoneTransform(HumanBodyBones.RightUpperArm).GetComponent(typeof(Rigidbody));
        comp[10] = anim.GetBoneTransform(HumanBodyBones.LeftLowerArm).GetComponent(typeof(Rigidbody));
        comp[11] = anim.GetBoneTransform(HumanBodyBones.RightLowerArm).GetComponent(typeof(Rigidbody));
        comp[6] = anim.GetBoneTransform(HumanBodyBones.Spine).GetComponent(typeof(Rigidbody));
        // The chest fallback matches the ragdoll that Start builds, which has a chest body but no
        // spine body.
        if (comp[6] == null)
            comp[6] = anim.GetBoneTransform(HumanBodyBones.Chest).GetComponent(typeof(Rigidbody));

        // The root does the opposite of the bones: while animated its collider is on and its body
        // is dynamic with gravity, and while ragdolled its collider is off and its body is
        // kinematic.
        GetComponent<Collider>().enabled = newValue;

        GetComponent<Rigidbody>().isKinematic = !newValue;
        GetComponent<Rigidbody>().useGravity = newValue;
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Moves the root to the hips and writes the hips position back, so the root follows the
        // body without dragging the hips along as its child.
        if (comp.Length > 1 && !dontMoveRoot)
        {
            Vector3 pos = comp[1].transform.position;
            transform.position = pos;
            comp[1].transform.position = pos;
        }

        foreach (var c in comp)
        {
            // Skips the root's own rigidbody in slot 0, which was set above.
            if (c.transform.GetInstanceID() != transform.GetInstanceID())
            {
                (c as Rigidbody).isKinematic = newValue;
                if(!newValue)
                    (c as Rigidbody).velocity = GetComponent<UnityStandardAssets.Characters.ThirdPerson.GTAThirdPersonCharacter>().velocity;
                // Bone colliders are on only while the ragdoll is active.
                c.transform.GetComponent<Collider>().enabled = !newValue;
            }
        }
    }

    void Start()
    {
        anim = GetComponent<Animator>();

        // With no CharacterJoint on the rig, a ragdoll is built from the Animator's avatar with
        // default options: no hands or feet, a chest but no spine, character joints, and a weight
        // taken from the root rigidbody's mass.
        if (GetComponentsInChildren<CharacterJoint>().Length == 0)
        {
            BipedRagdollReferences references = BipedRagdollReferences.FromAvatar(GetComponent<Animator>());
            BipedRagdollCreator.Options op = BipedRagdollCreator.AutodetectOptions(references);
            op = BipedRagdollCreator.Options.Default;
            op.hands = false; op.feet = false; op.chest = true; op.spine = false;
            op.joints = RagdollCreator.JointType.Character;
            op.jointRange = 0.6f;
            op.weight = GetComponent<Rigidbody>().mass;
            BipedRagdollCreator.Create(references, op);
        }

        // With a blend time of 0, blendAmount is 1 during the 0.05 s transition window and clamps
        // to 0 right after, so the stored pose is held briefly and then dropped.
        ragdollToMecanimBlendTime = 0;

        // Every collider in the hierarchy, the root's own included, becomes a body part; the blend
        // loop skips the root.
        Component[] termsBodyParts = GetComponentsInChildren(typeof(Collider));
        foreach (var item in termsBodyParts)
        {
            var part = new BodyPart();
            part.transform = item.transform;
            bodyParts.Add(part);
        }

        hips = anim.GetBoneTransform(HumanBodyBones.Hips);

        CharacterJoint[] jt = GetComponentsInChildren<CharacterJoint>();
        foreach (CharacterJoint j in jt) j.enableProjection = true;
        // Starts animated, with bones kinematic and the root left where it is.
        setKinematic(true,true);
    }

    void Update ()
    {
        
    }

    float lastTime;
    float intervalOfRootUpdate = 1f;
    /// <summary> Use this method instead FixedUpdate in main object (FixedUpdate instead)</summary>
    public void ManualFixedUpdate()
    {
        // While ragdolled or blending, the root snaps to the hips at most once per
        // intervalOfRootUpdate, which is one second.
        if (ragdolled)
        {
            if (Time.fixedTime - lastTime > intervalOfRootUpdate)
            {
                Vector3 pos = hips.position;
                transform.position = pos;
                hips.position = pos;
                lastTime = Time.fixedTime;
            }
        }
        if (state == RagdollState.blendToAnim)
        {
            // For the first 0.05 s after ragdolling ends, the root turns so that the current
            // horizontal feet-to-head direction matches the recorded one; this lets the get-up
            // animation face the way the body lay.
            if (Time.fixedTime <= ragdollingEndTime + mecanimToGetUpTransitionTime)
            {
                Vector3 headPosition = ragdolledHeadPosition - ragdolledFeetPosition;
                headPosition.y = 0;
                
                Vector3 point = 0.5f * (anim.GetBoneTransform(HumanBodyBones.LeftFoot).position + anim.GetBoneTransform(HumanBodyBones.RightFoot).position);
                Vector3 currentHeadPosition = anim.GetBoneTransform(HumanBodyBones.Head).position - point;
                currentHeadPosition.y = 0;

                transform.rotation *= Quaternion.FromToRotation(currentHeadPosition.normalized, headPosition.normalized);
            }

            // Stays 1 until the transition window ends, then falls to 0 over
            // ragdollToMecanimBlendTime; with 0.5 s, 0.3 s after the window it is 1 - 0.3/0.5 =
            // 0.4.
            float blendAmount = 1.0f - (Time.fixedTime - ragdollingEndTime - mecanimToGetUpTransitionTime) / ragdollToMecanimBlendTime;
            blendAmount = Mathf.Clamp01(blendAmount);

            foreach (BodyPart b in bodyParts)
            {
                if (b.transform != transform)
                {
                    // Only the hips have their position blended; every other part blends rotation
                    // only.
                    if (b.transform == anim.GetBoneTransform(HumanBodyBones.Hips))
                        b.transform.position = Vector3.Lerp(b.transform.position, b.storedPosition, blendAmount);
                    b.transform.rotation = Quaternion.Slerp(b.transform.rotation, b.storedRotation, blendAmount);
                }
            }
            // The blend ends at 0 and control returns fully to the Animator.
            if (blendAmount == 0)
            {
                state = RagdollState.animated;
                return;
            }
        }
    }
}
