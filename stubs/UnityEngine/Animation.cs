// Stand-in for Unity's animation classes (Unity engine): no clips play. Animator parameters are stored and
// read back; the state asked for by Play/CrossFade is the current state; each frame the scripts get
// OnAnimatorMove (root motion zero) and OnAnimatorIK; GetBoneTransform gives a child named
// after the bone (made blank on first use). Animation events are called by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        readonly Dictionary<string, AnimationClip> overrides = new Dictionary<string, AnimationClip>();
        public AnimationClip this[string name] { get { AnimationClip c; overrides.TryGetValue(name, out c); return c; } set { overrides[name] = value; } }
    }

    public class Avatar : Object
    {
        public bool isHuman { get { return true; } }
        public bool isValid { get { return true; } }
    }

    public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
    public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public int nameHash { get { return Animator.StringToHash(name); } }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Start;
        internal float m_Speed;
        public bool IsName(string name) { return m_Name == name || (m_Name != null && m_Name.EndsWith("." + name)); }
        /// <summary>
        /// No state has a tag here, so IsTag is always false; in Unity it matches the tag set on
        /// the state.
        /// </summary>
        public bool IsTag(string tag) { return false; }
        public int fullPathHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int nameHash { get { return fullPathHash; } }
        public int tagHash { get { return 0; } }
        /// <summary>
        /// Every state lasts 1 and never loops here, whatever its clip. In Unity, length and loop
        /// come from the state's motion, and normalizedTime advances with the animator and state
        /// speed, which this ignores.
        /// </summary>
        public float length { get { return 1f; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return false; } }
        /// <summary>Time since the state began, in state lengths (1 s each).</summary>
        public float normalizedTime { get { return Time.time - m_Start; } }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool stabilizeFeet { get; set; }
        public bool logWarnings { get; set; } = true;
        [NonSerialized] Dictionary<int, object> m_Params = new Dictionary<int, object>();
        [NonSerialized] Dictionary<int, string> m_ParamNames = new Dictionary<int, string>();
        [NonSerialized] string m_State = "";
        [NonSerialized] float m_StateStart;
        [NonSerialized] readonly Dictionary<AvatarIKGoal, Vector3> ikPos = new Dictionary<AvatarIKGoal, Vector3>();
        [NonSerialized] readonly Dictionary<AvatarIKGoal, Quaternion> ikRot = new Dictionary<AvatarIKGoal, Quaternion>();
        [NonSerialized] readonly Dictionary<AvatarIKGoal, float> ikWeight = new Dictionary<AvatarIKGoal, float>();
        [NonSerialized] readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public bool isHuman { get { return true; } }
        public bool hasRootMotion { get { return false; } }
        public bool isInitialized { get { return true; } }
        public bool isOptimizable { get { return false; } }
        public int layerCount { get { return 1; } }
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }
        public Vector3 velocity { get { return Vector3.zero; } }
        public Vector3 angularVelocity { get { return Vector3.zero; } }
        public Vector3 rootPosition { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rootRotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 bodyPosition { get { return transform.position + Vector3.up; } set { } }
        public Quaternion bodyRotation { get { return transform.rotation; } set { } }
        public Vector3 pivotPosition { get { return transform.position; } }
        public float humanScale { get { return 1f; } }
        public float gravityWeight { get { return 1f; } }
        public float feetPivotActive { get; set; }
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
                foreach (var kv in m_Params)
                    list.Add(new AnimatorControllerParameter
                    {
                        name = m_ParamNames[kv.Key],
                        type = kv.Value is float ? AnimatorControllerParameterType.Float : kv.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Bool
                    });
                return list.ToArray();
            }
        }
        public int parameterCount { get { return m_Params.Count; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = 17;
                foreach (char c in name ?? "") h = h * 31 + c;
                return h;
            }
        }

        int Id(string name) { int id = StringToHash(name); m_ParamNames[id] = name; return id; }
        T Get<T>(int id) { object v; return m_Params.TryGetValue(id, out v) && v is T ? (T)v : default(T); }

        /// <summary>
        /// Setting a parameter by name creates it if it is missing. Unity ignores a name the
        /// controller does not define and logs a warning. Reading an unknown parameter here gives
        /// the type's default.
        /// </summary>
        public void SetFloat(string name, float value) { m_Params[Id(name)] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { SetFloat(name, value); }
        public void SetFloat(int id, float value) { m_Params[id] = value; }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { m_Params[id] = value; }
        public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
        public float GetFloat(int id) { return Get<float>(id); }
        public void SetBool(string name, bool value) { m_Params[Id(name)] = value; }
        public void SetBool(int id, bool value) { m_Params[id] = value; }
        public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
        public bool GetBool(int id) { return Get<bool>(id); }
        public void SetInteger(string name, int value) { m_Params[Id(name)] = value; }
        public void SetInteger(int id, int value) { m_Params[id] = value; }
        public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
        public int GetInteger(int id) { return Get<int>(id); }
        /// <summary>A trigger stays set until reset (no state machine consumes it).</summary>
        public void SetTrigger(string name) { m_Params[Id(name)] = true; }
        public void SetTrigger(int id) { m_Params[id] = true; }
        public void ResetTrigger(string name) { m_Params[Id(name)] = false; }
        public void ResetTrigger(int id) { m_Params[id] = false; }
        public bool IsParameterControlledByCurve(string name) { return false; }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        /// <summary>The state machine behaviours of the controller: told when a state is left and entered (one
        /// named after a state is attached to that state only, an unnamed one to every state).</summary>
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
        public T GetBehaviour<T>() where T : StateMachineBehaviour { foreach (StateMachineBehaviour b in behaviours) if (b is T) return (T)b; return null; }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return Array.ConvertAll(Array.FindAll(behaviours, b => b is T), b => (T)b); }

        /// <summary>
        /// The state changes at once, and OnStateExit and OnStateEnter run inside this call. Unity
        /// applies Play on its next update and calls the behaviours from there.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            AnimatorStateInfo old = GetCurrentAnimatorStateInfo(0);
            bool changed = m_State != (stateName ?? "");
            m_State = stateName ?? "";
            m_StateStart = Time.time - (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
            if (!changed) return;
            foreach (StateMachineBehaviour b in behaviours.ToArray())
            {
                if (b == null) continue;
                if (old.m_Name.Length > 0 && (string.IsNullOrEmpty(b.name) || b.name == old.m_Name)) b.OnStateExit(this, old, 0);
                if (string.IsNullOrEmpty(b.name) || b.name == m_State) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }
        /// <summary>
        /// A hash is played as the state whose name is its decimal text, while Unity looks the hash
        /// up among the controller's states.
        /// </summary>
        public void Play(int stateNameHash) { Play(stateNameHash.ToString()); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(stateNameHash.ToString(), layer, normalizedTime); }
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { Play(stateName, layer, fixedTime); }
        /// <summary>
        /// Cross-fades switch at once with no blend, and IsInTransition is always false; Unity
        /// blends over transitionDuration.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        /// <summary>The state Play/CrossFade last asked for.</summary>
        public string CurrentState { get { return m_State; } }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_State, m_Start = m_StateStart, m_Speed = speed }; }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = "" }; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public bool IsInTransition(int layerIndex) { return false; }
        public float GetLayerWeight(int layerIndex) { float w; return layerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f); }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }
        /// <summary>
        /// Every layer name gives index 0, and every index gives the name Base Layer; Unity returns
        /// -1 for a name that no layer has.
        /// </summary>
        public int GetLayerIndex(string layerName) { return 0; }
        public string GetLayerName(int layerIndex) { return "Base Layer"; }
        public void Rebind() { m_Params.Clear(); m_State = ""; }
        public void Update(float deltaTime) { }
        public void StartPlayback() { }
        public void StopPlayback() { }
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart, MatchTargetWeightMask weightMask, float startNormalizedTime) { }

        /// <summary>The bone is the descendant named after it; a blank child is made on first use.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            // Unity returns null for a bone the avatar does not map and never adds objects; here
            // any bone yields a transform.
            string bone = humanBoneId.ToString();
            foreach (Transform t in GetComponentsInChildren<Transform>(true))
                if (t.name == bone) return t;
            GameObject go = new GameObject(bone);
            go.transform.SetParent(transform, false);
            return go.transform;
        }

        /// <summary>The animator's update (each frame, or each fixed step before the physics in AnimatePhysics mode):
        /// OnAnimatorMove, then OnAnimatorIK(0), on the enabled scripts of its object.</summary>
        internal override bool WantsEngineUpdate { get { return true; } }
        internal override void EngineUpdate() { if (updateMode != AnimatorUpdateMode.AnimatePhysics) AnimatorUpdate(); }
        internal override void EngineFixedUpdate() { if (updateMode == AnimatorUpdateMode.AnimatePhysics) AnimatorUpdate(); }
        void AnimatorUpdate()
        {
            // Unity calls OnAnimatorIK only for layers with IK Pass enabled; here it is called for
            // layer 0 on every update. Root motion is never applied here.
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled) { EngineLoop.Message(mb, "OnAnimatorMove"); EngineLoop.Message(mb, "OnAnimatorIK", 0); }
        }

        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { ikPos[goal] = goalPosition; }
        public Vector3 GetIKPosition(AvatarIKGoal goal) { Vector3 p; return ikPos.TryGetValue(goal, out p) ? p : transform.position; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { ikRot[goal] = goalRotation; }
        public Quaternion GetIKRotation(AvatarIKGoal goal) { Quaternion q; return ikRot.TryGetValue(goal, out q) ? q : transform.rotation; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) { ikWeight[goal] = value; }
        public float GetIKPositionWeight(AvatarIKGoal goal) { float w; return ikWeight.TryGetValue(goal, out w) ? w : 0f; }
        /// <summary>
        /// IK rotation weight, hints and look-at settings are dropped, and nothing moves any bone
        /// toward a goal; in Unity they take effect in the IK pass.
        /// </summary>
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
        public void SetIKHintPosition(AvatarIKHint hint, Vector3 hintPosition) { }
        public void SetIKHintPositionWeight(AvatarIKHint hint, float value) { }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
        public void SetLookAtWeight(float weight, float bodyWeight) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight) { }
        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight) { }
    }

    /// <summary>Script attached to animator states; the stand-in's Animator calls it on Play/CrossFade.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public enum AvatarTarget { Root, Body, LeftFoot, RightFoot, LeftHand, RightHand }
    public struct MatchTargetWeightMask { public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight) { } }

    public enum HumanBodyBones
    {
        Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck,
        Head, LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand,
        RightHand, LeftToes, RightToes, LeftEye, RightEye, Jaw, LeftThumbProximal, LeftThumbIntermediate,
        LeftThumbDistal, LeftIndexProximal, LeftIndexIntermediate, LeftIndexDistal, LeftMiddleProximal,
        LeftMiddleIntermediate, LeftMiddleDistal, LeftRingProximal, LeftRingIntermediate, LeftRingDistal,
        LeftLittleProximal, LeftLittleIntermediate, LeftLittleDistal, RightThumbProximal, RightThumbIntermediate,
        RightThumbDistal, RightIndexProximal, RightIndexIntermediate, RightIndexDistal, RightMiddleProximal,
        RightMiddleIntermediate, RightMiddleDistal, RightRingProximal, RightRingIntermediate, RightRingDistal,
        RightLittleProximal, RightLittleIntermediate, RightLittleDistal, UpperChest, LastBone
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public bool legacy { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationEvent[] events { get; set; } = new AnimationEvent[0];
        public void AddEvent(AnimationEvent evt) { List<AnimationEvent> l = new List<AnimationEvent>(events); l.Add(evt); events = l.ToArray(); }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
    }

    public class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public WrapMode wrapMode { get; set; }
        public int layer { get; set; }
    }

    public class Animation : Behaviour, System.Collections.IEnumerable
    {
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        [NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        [NonSerialized] string m_Playing;
        [NonSerialized] float m_Until;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name makes a new state here, with no clip unless it matches the
                // default clip; Unity's indexer returns null for a name it has no clip for.
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : null };
                return s;
            }
        }
        public bool isPlaying { get { return m_Playing != null && Time.time < m_Until; } }
        public bool IsPlaying(string name) { return m_Playing == name && isPlaying; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// No clip is sampled: playing only records the name and an end time of length divided by
        /// speed. It returns true even for a name with no clip, where Unity returns false.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            m_Playing = animation;
            m_Until = Time.time + s.length / Mathf.Max(0.01f, Mathf.Abs(s.speed));
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public void Rewind() { }
        public void Sample() { }
        public void AddClip(AnimationClip c, string newName) { states[newName] = new AnimationState { name = newName, clip = c }; }
        public void RemoveClip(string clipName) { states.Remove(clipName); }
        public int GetClipCount() { return states.Count; }
        public System.Collections.IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = 0; outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    /// <summary>Curves evaluate linearly between keys and hold their end values.</summary>
    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public WrapMode preWrapMode, postWrapMode;

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time)); }
        public int length { get { return keys.Length; } }
        public Keyframe this[int index] { get { return keys[index]; } }
        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            List<Keyframe> l = new List<Keyframe>(keys) { key };
            l.Sort((a, b) => a.time.CompareTo(b.time));
            keys = l.ToArray();
            return l.IndexOf(key);
        }
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    float span = b.time - a.time;
                    return span <= 0f ? b.value : Mathf.LerpUnclamped(a.value, b.value, (time - a.time) / span);
                }
            }
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd)); }
        /// <summary>
        /// EaseInOut is the same straight line as Linear here, while Unity's version has flat
        /// tangents at both ends. Evaluate ignores tangents in general.
        /// </summary>
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) { return Linear(timeStart, valueStart, timeEnd, valueEnd); }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) { return Linear(timeStart, value, timeEnd, value); }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
        /// <summary>
        /// Alpha keys are ignored and the colour keys' own alpha is used; Unity combines the colour
        /// keys with the alpha keys.
        /// </summary>
        public Color Evaluate(float time)
        {
            if (colorKeys.Length == 0) return Color.white;
            Color c = colorKeys[colorKeys.Length - 1].color;
            for (int i = 0; i < colorKeys.Length; i++)
            {
                if (time <= colorKeys[i].time)
                {
                    if (i == 0) { c = colorKeys[0].color; break; }
                    GradientColorKey a = colorKeys[i - 1], b = colorKeys[i];
                    c = Color.Lerp(a.color, b.color, (time - a.time) / Mathf.Max(1e-6f, b.time - a.time));
                    break;
                }
            }
            return c;
        }
    }
    [Serializable] public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
    [Serializable] public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }
}
