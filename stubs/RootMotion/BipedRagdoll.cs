// Stand-in for RootMotion's ragdoll tools (RootMotion.Dynamics: BipedRagdollReferences, BipedRagdollCreator,
// RagdollCreator): builds a plain ragdoll on a biped's bones - a Rigidbody and a collider on each bone and a
// joint to the bone above it.
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.Dynamics
{
    /// <summary>The bones of a biped a ragdoll is made of.</summary>
    public struct BipedRagdollReferences
    {
        public Transform root, hips, spine, chest, head;
        public Transform leftUpperLeg, leftLowerLeg, leftFoot, rightUpperLeg, rightLowerLeg, rightFoot;
        public Transform leftUpperArm, leftLowerArm, leftHand, rightUpperArm, rightLowerArm, rightHand;

        /// <summary>The bones of a humanoid Animator.</summary>
        public static BipedRagdollReferences FromAvatar(Animator animator)
        {
            BipedRagdollReferences r = new BipedRagdollReferences();
            r.root = animator.transform;
            r.hips = animator.GetBoneTransform(HumanBodyBones.Hips);
            r.spine = animator.GetBoneTransform(HumanBodyBones.Spine);
            r.chest = animator.GetBoneTransform(HumanBodyBones.Chest);
            r.head = animator.GetBoneTransform(HumanBodyBones.Head);
            r.leftUpperLeg = animator.GetBoneTransform(HumanBodyBones.LeftUpperLeg);
            r.leftLowerLeg = animator.GetBoneTransform(HumanBodyBones.LeftLowerLeg);
            r.leftFoot = animator.GetBoneTransform(HumanBodyBones.LeftFoot);
            r.rightUpperLeg = animator.GetBoneTransform(HumanBodyBones.RightUpperLeg);
            r.rightLowerLeg = animator.GetBoneTransform(HumanBodyBones.RightLowerLeg);
            r.rightFoot = animator.GetBoneTransform(HumanBodyBones.RightFoot);
            r.leftUpperArm = animator.GetBoneTransform(HumanBodyBones.LeftUpperArm);
            r.leftLowerArm = animator.GetBoneTransform(HumanBodyBones.LeftLowerArm);
            r.leftHand = animator.GetBoneTransform(HumanBodyBones.LeftHand);
            r.rightUpperArm = animator.GetBoneTransform(HumanBodyBones.RightUpperArm);
            r.rightLowerArm = animator.GetBoneTransform(HumanBodyBones.RightLowerArm);
            r.rightHand = animator.GetBoneTransform(HumanBodyBones.RightHand);
            return r;
        }
    }

    public class RagdollCreator : MonoBehaviour
    {
        public enum JointType { Configurable, Character }

        /// <summary>Rigidbody of the given mass on the bone.</summary>
        protected static Rigidbody AddRigidbody(Transform bone, float mass)
        {
            Rigidbody r = bone.GetComponent<Rigidbody>();
            if (r == null) r = bone.gameObject.AddComponent<Rigidbody>();
            r.mass = mass;
            return r;
        }

        /// <summary>A joint from the bone to the parent body, swinging and twisting up to range degrees.
        /// Both joint types are made as CharacterJoints.</summary>
        protected static void AddJoint(Transform bone, Rigidbody connectedBody, float range)
        {
            CharacterJoint joint = bone.gameObject.AddComponent<CharacterJoint>();
            joint.connectedBody = connectedBody;
            joint.lowTwistLimit = new SoftJointLimit { limit = -range };
            joint.highTwistLimit = new SoftJointLimit { limit = range };
            joint.swing1Limit = new SoftJointLimit { limit = range };
            joint.swing2Limit = new SoftJointLimit { limit = range };
        }
    }

    public class BipedRagdollCreator : RagdollCreator
    {
        public struct Options
        {
            public float weight;
            public bool spine, chest, hands, feet;
            public JointType joints;
            /// <summary>Multiplies the joints' limits (1 = full range).</summary>
            public float jointRange;

            public static Options Default
            {
                get
                {
                    Options o = new Options();
                    o.weight = 75f;
                    o.spine = false;
                    o.chest = true;
                    o.hands = false;
                    o.feet = true;
                    o.joints = JointType.Configurable;
                    o.jointRange = 1f;
                    return o;
                }
            }
        }

        /// <summary>The defaults, with spine, chest, hands and feet on only where those bones exist.</summary>
        public static Options AutodetectOptions(BipedRagdollReferences r)
        {
            Options o = Options.Default;
            o.spine = r.spine != null;
            o.chest = r.chest != null;
            o.hands = r.leftHand != null && r.rightHand != null;
            o.feet = r.leftFoot != null && r.rightFoot != null;
            return o;
        }

        const float MaxJointAngle = 90f;

        /// <summary>Puts a Rigidbody (the weight shared evenly), a collider and a joint to the body above on
        /// each bone the options include.</summary>
        public static void Create(BipedRagdollReferences r, Options options)
        {
            if (r.hips == null) return;
            // Each bone with the bone its joint hangs from (null for the hips).
            List<KeyValuePair<Transform, Transform>> bones = new List<KeyValuePair<Transform, Transform>>();
            Transform torso = r.hips;
            bones.Add(Pair(r.hips, null));
            if (options.spine && r.spine != null) { bones.Add(Pair(r.spine, torso)); torso = r.spine; }
            if (options.chest && r.chest != null) { bones.Add(Pair(r.chest, torso)); torso = r.chest; }
            bones.Add(Pair(r.head, torso));
            AddLimb(bones, torso, r.leftUpperArm, r.leftLowerArm, options.hands ? r.leftHand : null);
            AddLimb(bones, torso, r.rightUpperArm, r.rightLowerArm, options.hands ? r.rightHand : null);
            AddLimb(bones, r.hips, r.leftUpperLeg, r.leftLowerLeg, options.feet ? r.leftFoot : null);
            AddLimb(bones, r.hips, r.rightUpperLeg, r.rightLowerLeg, options.feet ? r.rightFoot : null);
            bones.RemoveAll(b => b.Key == null);

            float mass = options.weight / bones.Count;
            Dictionary<Transform, Rigidbody> bodies = new Dictionary<Transform, Rigidbody>();
            foreach (KeyValuePair<Transform, Transform> b in bones)
            {
                bodies[b.Key] = AddRigidbody(b.Key, mass);
                AddCollider(b.Key, b.Key == r.hips || b.Key == r.spine || b.Key == r.chest);
            }
            foreach (KeyValuePair<Transform, Transform> b in bones)
                if (b.Value != null) AddJoint(b.Key, bodies[b.Value], MaxJointAngle * options.jointRange);
        }

        static KeyValuePair<Transform, Transform> Pair(Transform bone, Transform parent)
        {
            return new KeyValuePair<Transform, Transform>(bone, parent);
        }

        static void AddLimb(List<KeyValuePair<Transform, Transform>> bones, Transform parent, Transform upper, Transform lower, Transform end)
        {
            if (upper == null) return;
            bones.Add(Pair(upper, parent));
            if (lower == null) return;
            bones.Add(Pair(lower, upper));
            if (end != null) bones.Add(Pair(end, lower));
        }

        /// <summary>A box on the torso bones, a capsule on the others.</summary>
        static void AddCollider(Transform bone, bool torso)
        {
            if (torso) bone.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.2f, 0.2f);
            else
            {
                CapsuleCollider c = bone.gameObject.AddComponent<CapsuleCollider>();
                c.radius = 0.05f;
                c.height = 0.3f;
            }
        }
    }
}
