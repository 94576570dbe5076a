// Stand-in for Unity's player loop (Unity engine): the object registry, Awake/OnEnable/Start/FixedUpdate/
// Update/LateUpdate/OnDisable/OnDestroy, coroutines, Invoke, deferred Destroy and scene loading. The host
// program drives it frame by frame; what the game reports goes to Output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Where log lines, exceptions, URLs, scene loads ... are printed.</summary>
        public static Action<string> Output = Console.WriteLine;
        /// <summary>Set when Application.Quit is called.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Set when a scene was loaded; the host clears it and lays the new scene out.</summary>
        public static bool SceneLoaded { get; set; }
        public static bool InFrame { get; private set; }

        internal static bool creatingAsset;
        internal static bool inFixedStep;

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        static readonly List<Component> engineUpdaters = new List<Component>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static List<Component> batch;
        static int batchDepth;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static string pendingScene;
        static readonly List<AsyncOperation> pendingSceneOps = new List<AsyncOperation>();

        class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float rate; }

        public static void Log(string line) { if (Output != null) Output(line); }

        // ---------------------------------------------------------------- registry
        internal static void Register(GameObject go) { gameObjects.Add(go); }

        internal static IEnumerable<GameObject> SceneGameObjects()
        {
            foreach (GameObject go in gameObjects.ToArray())
                if (!go.isDestroyed && !go.isAsset) yield return go;
        }

        internal static IEnumerable<Object> SceneObjectsOfType(Type type, bool includeInactive)
        {
            foreach (GameObject go in SceneGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (Component c in go.components.ToArray())
                    if (!c.isDestroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static int RootIndex(GameObject go)
        {
            int i = 0;
            foreach (GameObject g in SceneGameObjects()) { if (g == go) return i; if (g.transform.parent == null) i++; }
            return 0;
        }

        /// <summary>The roots of prefab assets (Resources prefabs, and what the host marks as a prefab).</summary>
        public static List<GameObject> PrefabRoots()
        {
            return gameObjects.FindAll(go => !go.isDestroyed && go.assetRoot && go.transform.parent == null);
        }

        /// <summary>Makes a laid-out object a prefab asset, as a scene's references to prefabs are: outside the
        /// scene, never awake, copied by Instantiate.</summary>
        public static void MakePrefab(GameObject go)
        {
            go.assetRoot = true;
        }

        /// <summary>All root objects of the scene, in creation order (for printing the hierarchy).</summary>
        public static List<GameObject> SceneRoots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in SceneGameObjects()) if (go.transform.parent == null) roots.Add(go);
            return roots;
        }

        // ---------------------------------------------------------------- awake batches (scene layout, Instantiate)
        /// <summary>Components added from now on wait for EndBatch for their Awake/OnEnable.</summary>
        public static void BeginBatch()
        {
            if (batchDepth++ == 0) batch = new List<Component>();
        }
        /// <summary>Awake and OnEnable for everything added since BeginBatch, in order.</summary>
        public static void EndBatch()
        {
            if (--batchDepth > 0) return;
            List<Component> list = batch;
            batch = null;
            foreach (Component c in list)
                if (!c.isDestroyed && c.m_GameObject.activeInHierarchy) Awaken(c);
        }
        public static bool InBatch { get { return batchDepth > 0; } }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) scripts.Add(mb);
            if (c.m_GameObject.isAsset) return;
            if (batchDepth > 0) { batch.Add(c); return; }
            if (c.m_GameObject.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.awoken || c.m_GameObject.isAsset) return;
            c.awoken = true;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Message(mb, "Awake");
            else c.EngineAwake();
            if (c.isDestroyed || !c.m_GameObject.activeInHierarchy) return;
            Behaviour b = c as Behaviour;
            if (b == null || b.m_Enabled) Enable(c);
        }

        static void Enable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (!started.Contains(mb) && !pendingStart.Contains(mb)) pendingStart.Add(mb);
                Message(mb, "OnEnable");
            }
            else
            {
                if (c.WantsEngineUpdate && !engineUpdaters.Contains(c)) engineUpdaters.Add(c);
                c.EngineEnable();
            }
        }

        static void Disable(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Message(mb, "OnDisable");
            else { engineUpdaters.Remove(c); c.EngineDisable(); }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || b.isDestroyed || !b.m_GameObject.activeInHierarchy) return;
            if (b.m_Enabled) Enable(b); else Disable(b);
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            if (go.isAsset || go.isDestroyed) return;
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            List<GameObject> subtree = new List<GameObject>();
            CollectActive(go.transform, subtree);
            foreach (GameObject g in subtree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c.isDestroyed || (batchDepth > 0 && batch.Contains(c))) continue;
                    if (now)
                    {
                        if (!g.activeInHierarchy) break;
                        if (!c.awoken) Awaken(c);
                        else if (c.IsEnabled) Enable(c);
                    }
                    else if (c.awoken && c.IsEnabled)
                    {
                        Disable(c);
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null) StopCoroutines(mb, co => true);
                    }
                }
            }
        }

        static void CollectActive(Transform t, List<GameObject> list)
        {
            list.Add(t.m_GameObject);
            foreach (Transform c in t.children.ToArray()) if (c.m_GameObject.m_ActiveSelf) CollectActive(c, list);
        }

        // ---------------------------------------------------------------- messages
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>The method of that name on the most derived class (private ones too) taking argCount
        /// parameters, or none if argCount is 1 and only a parameterless one exists.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo>();
            string key = name + "/" + argCount;
            MethodInfo found;
            if (byName.TryGetValue(key, out found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                MethodInfo zero = null;
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount) { found = m; break; }
                    if (n == 0) zero = m;
                }
                if (found == null && zero != null) found = zero;
            }
            byName[key] = found;
            return found;
        }

        internal static bool Message(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return false;
            Call(mb, m, args);
            return true;
        }

        internal static bool SendMessageTo(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, value == null ? 0 : 1);
            if (m == null && value == null) m = FindMethod(mb.GetType(), name, 1);
            if (m == null) return false;
            int n = m.GetParameters().Length;
            Call(mb, m, n == 0 ? new object[0] : new object[] { value });
            return true;
        }

        internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object result = null;
            try
            {
                result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
            IEnumerator routine = result as IEnumerator;
            // Any message method that returns IEnumerator starts a coroutine here, Awake and
            // Update included. Unity runs only some messages, such as Start, as coroutines, and
            // reports an error for an Update that is one.
            if (routine != null && m.ReturnType == typeof(IEnumerator) && !mb.isDestroyed && mb.m_GameObject.activeInHierarchy)
                StartCoroutine(mb, routine, m.Name);
            return result;
        }

        public static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string where = "";
            if (e.StackTrace != null)
            {
                foreach (string line in e.StackTrace.Split('\n'))
                {
                    string l = line.Trim();
                    if (l.StartsWith("at UnityEngine.") || l.StartsWith("at System.") || l.StartsWith("at Host")) continue;
                    // Prints one line naming the first stack frame outside UnityEngine, System and
                    // Host, plus the full text only when HOST_STACK is 1. Unity's console shows
                    // the whole stack trace.
                    int paren = l.IndexOf('(');
                    where = " (" + (paren > 3 ? l.Substring(3, paren - 3) : l) + ")";
                    break;
                }
            }
            Log("exception: " + e.GetType().Name + ": " + e.Message + where);
            if (Environment.GetEnvironmentVariable("HOST_STACK") == "1") Log(e.ToString());
        }

        // ---------------------------------------------------------------- the frame
        /// <summary>Start for every enabled script that has not started yet.</summary>
        public static void RunPendingStarts()
        {
            for (int guard = 0; guard < 100 && pendingStart.Count > 0; guard++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in pendingStart.ToArray())
                {
                    if (mb.isDestroyed) { pendingStart.Remove(mb); continue; }
                    if (!mb.isActiveAndEnabled) continue;
                    pendingStart.Remove(mb);
                    started.Add(mb);
                    any = true;
                    Message(mb, "Start");
                }
                if (!any) break;
            }
        }

        /// <summary>Plays one frame: fixed steps with physics, Update, Invoke, coroutines, LateUpdate, end of
        /// frame, deferred destroys and a pending scene load.</summary>
        public static void Frame()
        {
            InFrame = true;
            Time.BeginFrame();
            RunPendingStarts();
            while (Time.NextFixedStep())
            {
                inFixedStep = true;
                foreach (MonoBehaviour mb in Running()) Message(mb, "FixedUpdate");
                foreach (Component c in engineUpdaters.ToArray())
                    if (!c.isDestroyed && c.IsEnabled && c.m_GameObject.activeInHierarchy) c.EngineFixedUpdate();
                Physics.Step();
                inFixedStep = false;
                ResumeCoroutines(c => c.wait is WaitForFixedUpdate);
                RunPendingStarts();
            }
            foreach (MonoBehaviour mb in Running()) Message(mb, "Update");
            foreach (Component c in engineUpdaters.ToArray())
                if (!c.isDestroyed && c.IsEnabled && c.m_GameObject.activeInHierarchy) c.EngineUpdate();
            RunInvokes();
            ResumeCoroutines(IsDueInUpdate);
            foreach (MonoBehaviour mb in Running()) Message(mb, "LateUpdate");
            ResumeCoroutines(c => c.wait is WaitForEndOfFrame);
            Input.EndFrame();
            InFrame = false;
            // Deferred destroys run here, after LateUpdate and after the WaitForEndOfFrame
            // coroutines. Unity destroys before rendering, so its WaitForEndOfFrame coroutines
            // already find those objects gone, while here they still exist.
            EndOfFrame();
        }

        /// <summary>What is left at the end of a frame (or of a host command): due destroys, a scene load.</summary>
        public static void EndOfFrame()
        {
            ProcessDestroyQueue();
            if (pendingScene != null) DoLoadScene();
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            foreach (MonoBehaviour mb in scripts.ToArray())
                if (!mb.isDestroyed && mb.awoken && mb.m_Enabled && started.Contains(mb) && mb.m_GameObject.activeInHierarchy)
                    yield return mb;
        }

        // ---------------------------------------------------------------- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            while (!c.finished)
            {
                if (c.stack.Count == 0) { Finish(c); return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(c); return; }
                if (c.finished) return;
                if (!moved) { c.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
                Coroutine sub = y as Coroutine;
                if (sub != null && sub.finished) continue;
                c.wait = y;
                c.yieldFrame = Time.frameCount;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) c.resumeAt = Time.time + ws.m_Seconds;
                WaitForSecondsRealtime wr = y as WaitForSecondsRealtime;
                if (wr != null) c.resumeAt = Time.realtimeSinceStartup + wr.waitTime;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.finished = true;
            coroutines.Remove(c);
        }

        static bool IsDueInUpdate(Coroutine c)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt && Time.frameCount > c.yieldFrame;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.resumeAt && Time.frameCount > c.yieldFrame;
            if (w is Coroutine) return ((Coroutine)w).finished;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return Time.frameCount > c.yieldFrame;
        }

        static void ResumeCoroutines(Predicate<Coroutine> due)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished) continue;
                if (c.owner.isDestroyed || !c.owner.m_GameObject.activeInHierarchy) { Finish(c); continue; }
                if (!due(c)) continue;
                c.wait = null;
                Advance(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (c.owner == (object)owner && which(c)) Finish(c);
        }

        // ---------------------------------------------------------------- Invoke
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.owner.isDestroyed) { invokes.Remove(e); continue; }
                if (Time.time < e.time || !invokes.Contains(e)) continue;
                if (e.rate > 0f) e.time += e.rate; else invokes.Remove(e);
                if (!Message(e.owner, e.method))
                    Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
        }

        // ---------------------------------------------------------------- destroy
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroyQueue()
        {
            foreach (var entry in destroyQueue.ToArray())
            {
                if (entry.Value > Time.time && !entry.Key.isDestroyed) continue;
                destroyQueue.Remove(entry);
                if (!entry.Key.isDestroyed) DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null) { DestroyGameObject(go); return; }
            Component c = obj as Component;
            if (c != null)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                DestroyComponent(c);
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if (so != null) so.SendDestroyMessages();
            obj.OnEngineDestroy();
        }

        static void DestroyComponent(Component c)
        {
            if (c.awoken && c.IsEnabled && c.m_GameObject.activeInHierarchy && !c.m_GameObject.isAsset) Disable(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.awoken) Message(mb, "OnDestroy");
            c.m_GameObject.components.Remove(c);
            Forget(c);
        }

        /// <summary>Drops a destroyed component from the loop: its coroutines, invokes and pending Start.</summary>
        static void Forget(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopCoroutines(mb, co => true);
                invokes.RemoveAll(e => e.owner == (object)mb);
                scripts.Remove(mb);
                pendingStart.Remove(mb);
                started.Remove(mb);
            }
            engineUpdaters.Remove(c);
            c.OnEngineDestroy();
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.isDestroyed) return;
            List<GameObject> all = new List<GameObject>();
            foreach (GameObject g in go.Walk(true)) all.Add(g);
            bool active = go.activeInHierarchy && !go.isAsset;
            // OnDisable for what was running, then OnDestroy, children after their parents
            foreach (GameObject g in all)
                foreach (Component c in g.components.ToArray())
                    if (active && g.activeInHierarchy && c.awoken && c.IsEnabled && !c.isDestroyed) Disable(c);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.awoken && !mb.isDestroyed) Message(mb, "OnDestroy");
                }
            }
            Transform parent = go.transform.parent;
            if (parent != null) parent.children.Remove(go.transform);
            foreach (GameObject g in all)
            {
                foreach (Component c in g.components.ToArray()) Forget(c);
                g.OnEngineDestroy();
                gameObjects.Remove(g);
            }
        }

        // ---------------------------------------------------------------- scenes
        internal static void LoadScene(string name, AsyncOperation op)
        {
            pendingScene = name;
            if (op != null) pendingSceneOps.Add(op);
        }

        static void DoLoadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            Log("load scene: " + name);
            foreach (GameObject root in SceneRoots())
                if (!root.keepOnLoad && !root.isDestroyed) DestroyGameObject(root);
            SceneManagement.SceneManager.SetActive(name);
            Time.LevelLoaded();
            // An asynchronous load completes at the end of the frame that requested it, and its
            // progress jumps from 0 to 1. Unity loads it in the background over later frames and
            // reports progress between those values.
            foreach (AsyncOperation op in pendingSceneOps) op.Complete();
            pendingSceneOps.Clear();
            SceneLoaded = true;
        }

        /// <summary>Ends the program (Application.Quit).</summary>
        internal static void Quit()
        {
            Log("quit");
            QuitRequested = true;
        }
    }
}
