// Stand-in for UnityEngine.Events (Unity engine): UnityEvent and UnityEvent<T...> really invoke their
// listeners: the persistent calls a scene or prefab wires (target + method name, skipped once the target is
// destroyed), then the listeners added in code.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    /// <summary>
    /// Runs an event's persistent calls first, finding each method by name through reflection up
    /// the target's class chain, then the delegates added in code, skipping those whose target
    /// Object is no longer alive and logging any exception a call throws.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    /// <summary>A call wired in the inspector: a method of a target object, with an optional fixed argument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string method = "";
        public string argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        public int GetPersistentEventCount() { return calls.Count; }
        public string GetPersistentMethodName(int index) { return calls[index].method; }
        public Object GetPersistentTarget(int index) { return calls[index].target; }
        /// <summary>
        /// Does nothing in this stub, so a persistent call keeps running whatever state is passed;
        /// in Unity, Off stops that call from being invoked.
        /// </summary>
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
        public void RemoveAllListeners() { listeners.Clear(); }

        protected void AddDelegate(Delegate d) { if (d != null) listeners.Add(d); }
        protected void RemoveDelegate(Delegate d) { listeners.Remove(d); }

        protected void InvokeAll(object[] args)
        {
            foreach (PersistentCall call in calls.ToArray())
            {
                if (!Object.IsAlive(call.target)) continue;
                InvokePersistent(call, args);
            }
            foreach (Delegate d in listeners.ToArray())
            {
                Object target = d.Target as Object;
                if (!ReferenceEquals(target, null) && !Object.IsAlive(target)) continue;
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException e) { EngineLoop.LogException(e.InnerException ?? e); }
            }
        }

        static void InvokePersistent(PersistentCall call, object[] args)
        {
            Type t = call.target.GetType();
            for (Type k = t; k != null; k = k.BaseType)
            {
                foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != call.method) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    object[] callArgs;
                    if (ps.Length == 0) callArgs = null;
                    else if (ps.Length == 1 && call.argument != null) callArgs = new[] { ConvertArgument(call.argument, ps[0].ParameterType) };
                    else if (ps.Length == args.Length) callArgs = args;
                    else continue;
                    try { m.Invoke(call.target, callArgs); }
                    catch (TargetInvocationException e) { EngineLoop.LogException(e.InnerException ?? e); }
                    return;
                }
            }
            Debug.LogError("Missing method " + call.method + " on " + t.Name);
        }

        static object ConvertArgument(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (typeof(Object).IsAssignableFrom(t)) return GameObject.Find(s);
            return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void RemoveListener(UnityAction call) { RemoveDelegate(call); }
        public void Invoke() { InvokeAll(new object[0]); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveDelegate(call); }
        public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { RemoveDelegate(call); }
        public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) { AddDelegate(call); }
        public void RemoveListener(UnityAction<T0, T1, T2> call) { RemoveDelegate(call); }
        public void Invoke(T0 arg0, T1 arg1, T2 arg2) { InvokeAll(new object[] { arg0, arg1, arg2 }); }
    }
}
