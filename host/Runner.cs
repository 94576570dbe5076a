// The host: plays the part of the Unity editor and player. It reads host commands (one a line), lays the scene
// out, plays frames, sends clicks, keys and input, and prints what the game reports. See README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// Interprets a line-based command script: each line is split into words and dispatched by
    /// Execute, with host errors printed against their line and any other exception sent to the
    /// engine's log. The runner alternates between layout, where new, add and set build objects
    /// inside one open engine batch and record which members were set, and play, which the first
    /// frame-driving command begins by filling placeholders, ending the batch, raising scene loaded
    /// and running pending Starts. A scene load reported by the engine after any line puts the
    /// runner back into layout. Members are reached by reflection from dotted specs, values are
    /// parsed from text by their target type, and results of call can be kept under a name that
    /// later specs and $NAME values read.
    /// </summary>
    public class Runner
    {
        /// <summary>
        /// Used to look methods up at any access level, instance or static; Call adds DeclaredOnly
        /// and walks base types itself.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// Numbers are parsed and formatted with the invariant culture, so scripts and output read
        /// the same on any locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Receives every line the host prints; the constructor also hands it to the engine loop,
        /// so game output lands in the same place.
        /// </summary>
        readonly Action<string> output;
        /// <summary>
        /// True from BeginLayout until the first play command; while true, new objects join the
        /// open batch and Set records member names.
        /// </summary>
        bool layout;
        /// <summary>Components laid out since the scene began loading, with the fields set explicitly.</summary>
        readonly List<KeyValuePair<Component, HashSet<string>>> laidOut = new List<KeyValuePair<Component, HashSet<string>>>();
        /// <summary>Results kept by "call NAME=...": plain objects the game's code makes no component of.</summary>
        readonly Dictionary<string, object> named = new Dictionary<string, object>();

        public Runner(Action<string> output)
        {
            this.output = output;
            EngineLoop.Output = output;
            // The runner starts in layout, so a script can build its first scene before any frame
            // runs.
            BeginLayout();
        }

        /// <summary>Runs a script in a fresh runner and returns everything it printed (used by the tests).</summary>
        public static string RunScript(string text, string baseDir)
        {
            StringBuilder sb = new StringBuilder();
            Runner r = new Runner(line => sb.AppendLine(line));
            r.Run(text, baseDir);
            return sb.ToString();
        }

        /// <summary>
        /// Returns false once the game has asked to quit, which also skips the remaining lines. A
        /// failing line never stops the script: HostError is printed with its 1-based line number,
        /// and any other exception, such as a bad number, goes to the engine log.
        /// </summary>
        public bool Run(string text, string baseDir)
        {
            int lineNo = 0;
            // Carriage returns are dropped, so files with CRLF endings split into the same lines.
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                lineNo++;
                if (EngineLoop.QuitRequested) return false;
                List<string> words = Split(raw);
                if (words.Count == 0) continue;
                try
                {
                    Execute(words, baseDir);
                }
                catch (HostError e)
                {
                    output("host error (line " + lineNo + "): " + e.Message);
                }
                catch (Exception e)
                {
                    EngineLoop.LogException(e);
                }
                // A scene loaded by the game during this line starts a new layout, so the next
                // commands lay out its objects before play resumes; the flag is cleared first so
                // the load is handled once.
                if (EngineLoop.SceneLoaded && !layout)
                {
                    EngineLoop.SceneLoaded = false;
                    BeginLayout();
                }
            }
            return !EngineLoop.QuitRequested;
        }

        public void RunFile(string path)
        {
            // The folder of the full path becomes the base for include lines inside that file.
            string full = Path.GetFullPath(path);
            Run(File.ReadAllText(full), Path.GetDirectoryName(full));
        }

        class HostError : Exception { public HostError(string m) : base(m) { } }

        // ------------------------------------------------------------------ parsing
        static List<string> Split(string line)
        {
            // Splits on spaces and tabs, where double quotes group text with spaces and \" inside
            // quotes is a literal quote. Example: set A.b.c "x y" "" gives four words, the last
            // one empty.
            List<string> words = new List<string>();
            StringBuilder cur = new StringBuilder();
            // any records that a quoted section was seen, so an empty quoted word still counts as
            // a word.
            bool quoted = false, any = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"') quoted = false;
                    else if (c == '\\' && i + 1 < line.Length && line[i + 1] == '"') { cur.Append('"'); i++; }
                    else cur.Append(c);
                    continue;
                }
                // # starts a comment only before a word has begun, so a#b stays text.
                if (c == '#' && cur.Length == 0 && !any) break;
                if (c == '"') { quoted = true; any = true; continue; }
                if (c == ' ' || c == '\t')
                {
                    if (cur.Length > 0 || any) { words.Add(cur.ToString()); cur.Clear(); any = false; }
                    continue;
                }
                cur.Append(c);
            }
            // An unclosed quote runs to the end of the line, and its text is still kept as the
            // last word.
            if (cur.Length > 0 || any) words.Add(cur.ToString());
            return words;
        }

        // ------------------------------------------------------------------ commands
        void Execute(List<string> w, string baseDir)
        {
            string cmd = w[0];
            // Commands that run game code call Play first, which ends layout the first time it's
            // called; call and click then close the frame if none is running.
            switch (cmd)
            {
                // new needs only a path, while add needs at least one type name; both find or
                // create the path and add the listed types.
                case "new": Need(w, 2); New(w[1], w.Skip(2)); break;
                case "add": Need(w, 3); New(w[1], w.Skip(2)); break;
                // The value is rejoined with single spaces, so unquoted values may contain spaces,
                // but runs of spaces collapse to one.
                case "set": Need(w, 3); Set(w[1], string.Join(" ", w.Skip(2))); break;
                case "tag": Need(w, 3); Find(w[1]).tag = w[2]; break;
                case "active": Need(w, 3); Find(w[1]).SetActive(ParseBool(w[2])); break;
                case "prefab": Need(w, 2); Prefab(Find(w[1])); break;
                case "call": Need(w, 2); Play(); Call(w[1], w.Skip(2).ToList()); AfterCommand(); break;
                case "click": Need(w, 2); Play(); Click(w[1]); AfterCommand(); break;
                case "key": Need(w, 2); Play(); Input.PressKey(ParseEnum<KeyCode>(w[1])); break;
                case "input": Need(w, 3); InputCmd(w[1], w[2]); break;
                // Counts and times use the invariant culture; a malformed number throws
                // FormatException, which Run logs through the engine rather than as a host error.
                case "frames": Need(w, 2); Play(); Frames(int.Parse(w[1], Inv)); break;
                case "wait": Need(w, 2); Play(); Wait(float.Parse(w[1], Inv)); break;
                case "print": Need(w, 2); Print(w[1]); break;
                case "prefs": Prefs(); break;
                case "scene": foreach (GameObject root in EngineLoop.SceneRoots()) PrintTree(root.transform, ""); break;
                // An included file runs in this same runner with its own folder as base, and its
                // errors report its own line numbers.
                case "include": Need(w, 2); RunFile(Include(w[1], baseDir)); break;
                default: throw new HostError("unknown command " + cmd);
            }
        }

        /// <summary>An included file is looked for beside the including one, then from the working folder.</summary>
        static string Include(string name, string baseDir)
        {
            // A null base, which RunScript can pass, falls back to the working folder.
            string beside = Path.Combine(baseDir ?? ".", name);
            if (File.Exists(beside)) return beside;
            if (File.Exists(name)) return name;
            throw new HostError("no file " + name);
        }

        /// <summary>
        /// n counts the command word too, so Need(w, 2) asks for one argument.
        /// </summary>
        static void Need(List<string> w, int n) { if (w.Count < n) throw new HostError(w[0] + ": missing arguments"); }

        /// <summary>A root laid out as a prefab asset that the scene refers to (it takes no part in the scene).</summary>
        static void Prefab(GameObject go)
        {
            if (go.transform.parent != null) throw new HostError("a prefab is a root object: " + go.name);
            EngineLoop.MakePrefab(go);
        }

        /// <summary>
        /// Opens an engine batch that stays open until Play ends it, and forgets components
        /// recorded for any earlier layout.
        /// </summary>
        void BeginLayout()
        {
            layout = true;
            laidOut.Clear();
            EngineLoop.BeginBatch();
        }

        /// <summary>The first play command after a layout: placeholders, then Awake/OnEnable for all of it,
        /// then Start, as Unity loads a scene.</summary>
        void Play()
        {
            // Outside layout this only runs Start for components added since, such as those made
            // by new during play.
            if (!layout) { EngineLoop.RunPendingStarts(); return; }
            layout = false;
            // Each laid-out component goes to FillPlaceholders with the member names Set recorded
            // for it, all before the batch ends.
            foreach (var pair in laidOut) Serializer.FillPlaceholders(pair.Key, pair.Value);
            laidOut.Clear();
            EngineLoop.EndBatch();
            UnityEngine.SceneManagement.SceneManager.RaiseSceneLoaded();
            EngineLoop.RunPendingStarts();
        }

        void AfterCommand()
        {
            // The frame is closed here only when none is running, so a command issued between
            // frames still goes through EndOfFrame.
            if (!EngineLoop.InFrame) EngineLoop.EndOfFrame();
        }

        void Frames(int n)
        {
            // Stops early if the game quits part-way; n of zero or less runs no frame.
            for (int i = 0; i < n && !EngineLoop.QuitRequested; i++) EngineLoop.Frame();
        }

        void Wait(float seconds)
        {
            // Plays frames until game time has advanced by the given seconds, with 1e-4 of slack
            // for float rounding. At time scale 0, game time stands still, so unscaled time ends
            // the wait instead. A wait of zero or less plays no frame.
            float start = Time.time, unscaledStart = Time.unscaledTime;
            while (!EngineLoop.QuitRequested)
            {
                if (Time.time - start >= seconds - 1e-4f) break;
                if (Time.timeScale == 0f && Time.unscaledTime - unscaledStart >= seconds - 1e-4f) break;
                EngineLoop.Frame();
            }
        }

        // ------------------------------------------------------------------ objects
        /// <summary>Finds a GameObject by slash path from a root, inactive ones included.</summary>
        static GameObject TryFind(string path)
        {
            // Leading and trailing slashes are ignored. The first segment names a root, with scene
            // roots tried before prefab roots, and each further segment is a child found with
            // Transform.Find. When several roots share a name, the first one whose whole path
            // resolves wins.
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject root in EngineLoop.SceneRoots().Concat(EngineLoop.PrefabRoots()))
            {
                if (root.name != parts[0]) continue;
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        static GameObject Find(string path)
        {
            GameObject go = TryFind(path);
            if (go == null) throw new HostError("no object " + path);
            return go;
        }

        GameObject FindOrCreate(string path)
        {
            // Missing parents are made by recursion: new A/B/C with nothing present creates A, B
            // and C and parents each under the one before; a path with a leading slash still gives
            // a root.
            GameObject go = TryFind(path);
            if (go != null) return go;
            int slash = path.TrimEnd('/').LastIndexOf('/');
            go = new GameObject(slash < 0 ? path : path.Substring(slash + 1));
            // Passing false keeps the new object's local transform as it was made.
            if (slash > 0) go.transform.SetParent(FindOrCreate(path.Substring(0, slash)).transform, false);
            return go;
        }

        static Type FindType(string name)
        {
            // The game's own type lookup is tried first, then Type.GetType for names it doesn't
            // know.
            Type t = TypeFinder.Find(name) ?? Type.GetType(name);
            if (t == null) throw new HostError("no type " + name);
            return t;
        }

        void New(string path, IEnumerable<string> typeNames)
        {
            // Outside layout, a batch is opened just for this command and closed in finally;
            // components added before a failing type name stay on the object.
            if (!layout) EngineLoop.BeginBatch();
            List<Component> added = new List<Component>();
            try
            {
                GameObject go = FindOrCreate(path);
                foreach (string name in typeNames)
                {
                    Type t = FindType(name);
                    Component c = go.GetComponent(t);
                    // An existing component of exactly that type is reused, so repeating new on a
                    // path doesn't duplicate it; a subclass match, or Transform, is always added
                    // again.
                    if (c == null || c.GetType() != t || t == typeof(Transform)) c = go.AddComponent(t);
                    added.Add(c);
                }
                // During layout each component is recorded with an empty set that Set fills with
                // member names; outside layout its placeholders are filled at once.
                if (layout) foreach (Component c in added) laidOut.Add(new KeyValuePair<Component, HashSet<string>>(c, new HashSet<string>()));
                else foreach (Component c in added) Serializer.FillPlaceholders(c);
            }
            finally
            {
                if (!layout) EngineLoop.EndBatch();
            }
        }

        /// <summary>PATH.Type.member (an object's component) or Type.member (static); the member may be one of a
        /// chain (Type.Instance.member, PATH.Type.field.member).</summary>
        object ResolveTarget(string spec, out Type type, out string member)
        {
            // Example: Player/Body.Health.hp gives path Player/Body, type Health and member hp.
            // Parts before the last two are rejoined with dots, so a path may itself contain dots.
            string[] parts = spec.Split('.');
            if (parts.Length < 2) throw new HostError("expected Type.member or PATH.Type.member: " + spec);
            member = parts[parts.Length - 1];
            if (parts.Length == 2)
            {
                object kept;
                // A name kept by call wins over a type of the same name.
                if (named.TryGetValue(parts[0], out kept)) { type = kept.GetType(); return kept; }
                type = FindType(parts[0]);
                return null;
            }
            string typeName = parts[parts.Length - 2];
            string path = string.Join(".", parts.Take(parts.Length - 2));
            GameObject go = TryFind(path);
            // With no object at that path, the spec is read as a chain: everything but the last
            // part is resolved recursively, and that member's value becomes the target. Example:
            // Game.Instance.score reads the static Game.Instance and returns it, with score as the
            // member.
            if (go == null)
            {
                // A three-part chain must start at a known type, so an unknown first part is
                // reported as a missing object.
                if (parts.Length == 3 && TypeFinder.Find(parts[0]) == null) throw new HostError("no object " + path);
                string owner;
                object o = ResolveTarget(string.Join(".", parts.Take(parts.Length - 1)), out type, out owner);
                // A null target means the member is static and is read from the type.
                Type ot = o != null ? o.GetType() : type;
                object v;
                if (!ReadMember(o, ot, owner, out v)) throw new HostError("no object " + path);
                // A null link can't be followed, so it's an error rather than a static lookup.
                if (v == null) throw new HostError(owner + " is null");
                type = v.GetType();
                return v;
            }
            // The type name GameObject stands for the object itself, so A.GameObject.name reaches
            // GameObject members.
            if (typeName == "GameObject") { type = typeof(GameObject); return go; }
            type = FindType(typeName);
            Component c = go.GetComponent(type);
            if (c == null) throw new HostError(path + " has no " + typeName);
            return c;
        }

        void Set(string spec, string value)
        {
            Type type; string member;
            object target = ResolveTarget(spec, out type, out member);
            Type t = target != null ? target.GetType() : type;
            // A field comes first; a property is used only when no field of that name exists.
            FieldInfo f = Member.Field(t, member);
            if (f != null)
            {
                object v = Parse(value, f.FieldType);
                // Setting a field to null first removes the placeholder child it points to, if
                // any.
                if (v == null) RemovePlaceholder(target, f);
                f.SetValue(target, v);
            }
            else
            {
                PropertyInfo p = Member.Property(t, member);
                if (p == null) throw new HostError(t.Name + " has no member " + member);
                MethodInfo setter = p.GetSetMethod(true);
                // A get-only auto-property has no setter, so its backing field, named
                // <member>k__BackingField, is written directly; any other setter-less property
                // can't be set.
                if (setter == null)
                {
                    FieldInfo backing = Member.Field(t, "<" + member + ">k__BackingField");
                    if (backing == null) throw new HostError(t.Name + "." + member + " cannot be set");
                    backing.SetValue(target, Parse(value, p.PropertyType));
                }
                else
                {
                    // A throwing setter is logged as a game exception, with the inner exception
                    // unwrapped, and the script goes on.
                    try { setter.Invoke(target, new[] { Parse(value, p.PropertyType) }); }
                    catch (TargetInvocationException e) { EngineLoop.LogException(e.InnerException ?? e); }
                }
            }
            // During layout the member is marked as set explicitly for FillPlaceholders at Play;
            // outside layout laidOut is empty, so nothing is recorded.
            Component comp = target as Component;
            if (comp != null) foreach (var pair in laidOut) if (pair.Key == comp) pair.Value.Add(member);
        }

        /// <summary>"set ... null" on a runtime-made placeholder child removes that child.</summary>
        static void RemovePlaceholder(object target, FieldInfo f)
        {
            // Only a direct child of the owner whose name equals the field's name is destroyed; an
            // object referenced elsewhere is left alone, and only the field is cleared.
            Component owner = target as Component;
            Object cur = f.GetValue(target) as Object;
            // The Object bool test treats a destroyed object as missing as well as a null one.
            if (owner == null || !cur) return;
            GameObject child = cur as GameObject ?? (cur is Component ? ((Component)cur).gameObject : null);
            if (child != null && child.transform.parent == owner.transform && child.name == f.Name) Object.DestroyImmediate(child);
        }

        // ------------------------------------------------------------------ values
        static List<string> SplitList(string inner)
        {
            // Splits on commas outside brackets of any kind, trimming each item: "1, (2,3), [4]"
            // gives 1, (2,3) and [4]. Empty text gives no items, while a trailing comma adds a
            // final empty item.
            List<string> items = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < inner.Length; i++)
            {
                char c = inner[i];
                if (c == '(' || c == '[' || c == '{') depth++;
                else if (c == ')' || c == ']' || c == '}') depth--;
                else if (c == ',' && depth == 0) { items.Add(inner.Substring(start, i - start).Trim()); start = i + 1; }
            }
            string last = inner.Substring(start).Trim();
            if (last.Length > 0 || items.Count > 0) items.Add(last);
            return items;
        }

        static bool ParseBool(string s)
        {
            // Only these four lowercase spellings are accepted.
            if (s == "true" || s == "1") return true;
            if (s == "false" || s == "0") return false;
            throw new HostError("expected true or false: " + s);
        }

        /// <summary>
        /// Enum names are matched ignoring case, so key space and key Space give the same KeyCode.
        /// </summary>
        static T ParseEnum<T>(string s) { return (T)Enum.Parse(typeof(T), s, true); }

        /// <summary>
        /// The checks run in order, so null and a kept $NAME win over any type. Primitives go
        /// through double and Convert, which rounds to nearest with ties to even: 2.7 for an int
        /// gives 3, and 2.5 gives 2.
        /// </summary>
        object Parse(string s, Type t)
        {
            if (s == "null") return null;
            object kept;
            // A $NAME that isn't kept falls through and is parsed as ordinary text.
            if (s.StartsWith("$") && named.TryGetValue(s.Substring(1), out kept)) return kept;
            if (t == typeof(string)) return s;
            // Object-typed targets get the raw text; Call relies on this to find a generic
            // method's type argument from a plain argument.
            if (t == typeof(object)) return s;
            if (t == typeof(bool)) return ParseBool(s);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            if (t.IsPrimitive || t == typeof(decimal)) return Convert.ChangeType(double.Parse(s, Inv), t, Inv);
            // The number is taken as the mask's integer value.
            if (t == typeof(LayerMask)) return (LayerMask)int.Parse(s, Inv);
            // A nullable type is parsed as its underlying type; null was already handled above.
            if (Nullable.GetUnderlyingType(t) != null) return Parse(s, Nullable.GetUnderlyingType(t));
            // A Vector3 given two numbers gets z 0; a Quaternion given four numbers takes them as
            // x, y, z, w, while three go to Quaternion.Euler; Color alpha defaults to 1.
            if (s.StartsWith("(") && s.EndsWith(")"))
            {
                float[] n = SplitList(s.Substring(1, s.Length - 2)).Select(x => float.Parse(x, Inv)).ToArray();
                if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0f);
                if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (t == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n.Length > 3 ? n[3] : 0f);
                if (t == typeof(Quaternion)) return n.Length == 4 ? new Quaternion(n[0], n[1], n[2], n[3]) : Quaternion.Euler(n[0], n[1], n[2]);
                if (t == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1f);
                if (t == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
                throw new HostError("cannot make a " + t.Name + " of " + s);
            }
            if (typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t))
            {
                // A scene UnityEvent's persistent calls: [@PATH.Type.Method, @PATH.Type.Method(fixed argument), ...]
                UnityEngine.Events.UnityEventBase ev = (UnityEngine.Events.UnityEventBase)Activator.CreateInstance(t);
                foreach (string item in SplitList(s.Substring(1, s.Length - 2)))
                {
                    // The method is the text after the last dot before the parenthesis, and the
                    // target is what lies between @ and that dot. Example: @UI/Button.Menu.Open(2)
                    // gives component Menu on UI/Button, method Open and the text argument 2.
                    string[] call = item.TrimEnd(')').Split('(');
                    int dot = call[0].LastIndexOf('.');
                    ev.calls.Add(new UnityEngine.Events.PersistentCall { target = Reference(call[0].Substring(1, dot - 1), typeof(Object)),
                        method = call[0].Substring(dot + 1), argument = call.Length > 1 ? call[1] : null });
                }
                return ev;
            }
            if (s.StartsWith("{") && s.EndsWith("}"))
            {
                // A serializable class value: {field:VALUE,field:VALUE} (the other fields keep their defaults)
                object o = Activator.CreateInstance(t, true);
                Serializer.InitDefaults(o);
                foreach (string item in SplitList(s.Substring(1, s.Length - 2)))
                {
                    // The key is the text before the first colon, so a value may itself contain
                    // colons.
                    int colon = item.IndexOf(':');
                    FieldInfo f = colon < 0 ? null : Member.Field(t, item.Substring(0, colon).Trim());
                    if (f == null) throw new HostError(t.Name + " has no field " + item);
                    f.SetValue(o, Parse(item.Substring(colon + 1).Trim(), f.FieldType));
                }
                return o;
            }
            if (s.StartsWith("[") && s.EndsWith("]"))
            {
                // Arrays use their element type and generic collections their first type argument.
                // Each item is parsed recursively, so nested [..] and {..} values work.
                Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
                if (elem == null) throw new HostError("not a list: " + t.Name);
                List<object> items = SplitList(s.Substring(1, s.Length - 2)).Select(x => Parse(x, elem)).ToList();
                if (t.IsArray)
                {
                    Array arr = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                    return arr;
                }
                // The collection is made with its parameterless constructor and filled through
                // IList.
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object o in items) list.Add(o);
                return list;
            }
            // @PATH refers to a scene or prefab object; any other text is a Resources path loaded
            // as the field's type.
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (s.StartsWith("@")) return Reference(s.Substring(1), t);
                Object asset = Resources.Load(s, t);
                if (asset == null) throw new HostError("no Resources asset " + s + " for " + t.Name);
                return asset;
            }
            throw new HostError("cannot make a " + t.Name + " of " + s);
        }

        /// <summary>@PATH (the object, or its component of the wanted type) or @PATH.Type.</summary>
        static Object Reference(string spec, Type wanted)
        {
            // The whole spec is tried as a path first, so an object whose name contains a dot wins
            // over the PATH.Type reading.
            GameObject go = TryFind(spec);
            string typeName = null;
            if (go == null)
            {
                int dot = spec.LastIndexOf('.');
                if (dot < 0) throw new HostError("no object " + spec);
                typeName = spec.Substring(dot + 1);
                go = Find(spec.Substring(0, dot));
            }
            if (typeName != null)
            {
                Component c = go.GetComponent(FindType(typeName));
                if (c == null) throw new HostError(spec + ": no such component");
                // Naming a component where a GameObject is wanted yields that component's object.
                if (wanted == typeof(GameObject)) return c.gameObject;
                return c;
            }
            // A plain @PATH gives the object itself for GameObject or Object targets, and
            // otherwise its component of the wanted type.
            if (wanted == typeof(GameObject) || wanted == typeof(Object)) return go;
            Component comp = go.GetComponent(wanted);
            if (comp == null) throw new HostError(spec + " has no " + wanted.Name);
            return comp;
        }

        // ------------------------------------------------------------------ calls, clicks, input
        /// <summary>call [NAME=]SPEC ARGS: SPEC.new makes a plain object; NAME keeps the result for later lines;
        /// SPEC.Method&lt;Type&gt; gives a generic method its type argument.</summary>
        void Call(string spec, List<string> args)
        {
            string keep = null, typeArg = null;
            int eq = spec.IndexOf('=');
            // Example: call s=Game.Instance.Spawn<Enemy> 3 keeps the result as s and passes Enemy
            // as the type argument.
            if (eq > 0) { keep = spec.Substring(0, eq); spec = spec.Substring(eq + 1); }
            int lt = spec.IndexOf('<');
            if (lt > 0 && spec.EndsWith(">")) { typeArg = spec.Substring(lt + 1, spec.Length - lt - 2); spec = spec.Substring(0, lt); }
            Type type; string member;
            object target = ResolveTarget(spec, out type, out member);
            Type t = target != null ? target.GetType() : type;
            // The first constructor with the right number of parameters is used, whatever their
            // types. Without NAME= the made object is dropped, and nothing is printed.
            if (member == "new" && target == null)
            {
                ConstructorInfo c = t.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.GetParameters().Length == args.Count);
                if (c == null) throw new HostError(t.Name + " has no constructor taking " + args.Count + " arguments");
                object made = c.Invoke(c.GetParameters().Select((p, i) => Parse(args[i], p.ParameterType)).ToArray());
                if (keep != null) named[keep] = made;
                return;
            }
            MethodInfo m = null;
            // The search starts at the target's own type and moves up through its bases, and the
            // first match by name, parameter count and static-ness wins. A null target finds only
            // static methods, an instance only instance ones, and with <Type> only generic
            // definitions count.
            for (Type k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(Any | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == member && x.GetParameters().Length == args.Count
                    && x.IsStatic == (target == null) && (typeArg == null || x.IsGenericMethodDefinition));
            if (m == null) throw new HostError(t.Name + " has no method " + member + " taking " + args.Count + " arguments");
            if (m.IsGenericMethodDefinition)
            {
                // the type argument as given, else the type of the argument its type parameter types
                int at = Array.FindIndex(m.GetParameters(), p => p.ParameterType == m.GetGenericArguments()[0]);
                if (typeArg == null && at < 0) throw new HostError(member + " needs its type argument: " + member + "<Type>");
                // Example: Spawn<T>(T item) called with $e is made with the kept object's type,
                // while a plain text argument makes T string.
                m = m.MakeGenericMethod(typeArg != null ? FindType(typeArg) : Parse(args[at], typeof(object)).GetType());
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            // Arguments are parsed only after the method is picked, so an overload with the same
            // count but other parameter types is never tried.
            for (int i = 0; i < ps.Length; i++) values[i] = Parse(args[i], ps[i].ParameterType);
            object result;
            MonoBehaviour mb = target as MonoBehaviour;
            try
            {
                // An exception thrown by the method is unwrapped and logged, and then nothing is
                // kept or printed.
                result = m.Invoke(target, values);
            }
            catch (TargetInvocationException e)
            {
                EngineLoop.LogException(e.InnerException ?? e);
                return;
            }
            // An IEnumerator returned on an active MonoBehaviour runs as a coroutine on it and is
            // neither kept nor printed; any other result is treated as a plain value.
            if (result is IEnumerator && mb != null && mb.gameObject.activeInHierarchy)
            {
                mb.StartCoroutine((IEnumerator)result);
                return;
            }
            if (keep != null) named[keep] = result;
            // A kept result is stored even when it's null; void methods print nothing.
            if (m.ReturnType != typeof(void)) output("result: " + Format(result));
        }

        void Click(string path)
        {
            GameObject go = Find(path);
            // An inactive object gets a host note rather than an error, and no events are sent.
            if (!go.activeInHierarchy) { output("host: " + path + " is not active"); return; }
            EventSystem es = EventSystem.current;
            // One left click is simulated by sending down, up and click straight to the named
            // object, with no raycast.
            PointerEventData data = new PointerEventData(es) { button = PointerEventData.InputButton.Left, clickCount = 1, pointerPress = go, rawPointerPress = go, eligibleForClick = true };
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(go, data, ExecuteEvents.pointerClickHandler);
        }

        static void InputCmd(string name, string value)
        {
            // down and up set a virtual button; anything else is an axis value, as in input
            // Horizontal -1.
            if (value == "down" || value == "up") UnityEngine.Input.SetButton(name, value == "down");
            else UnityEngine.Input.SetAxisValue(name, float.Parse(value, Inv));
        }

        // ------------------------------------------------------------------ printing
        void Print(string spec)
        {
            // An object path prints a summary, then a kept name prints its value, and anything
            // else is read as a member spec.
            GameObject go = TryFind(spec);
            if (go != null) { PrintObject(go, spec); return; }
            object kept;
            if (named.TryGetValue(spec, out kept)) { output(spec + " = " + Format(kept)); return; }
            Type type; string member;
            object target = ResolveTarget(spec, out type, out member);
            Type t = target != null ? target.GetType() : type;
            object value;
            try
            {
                if (!ReadMember(target, t, member, out value)) throw new HostError(t.Name + " has no member " + member);
            }
            catch (TargetInvocationException e) { EngineLoop.LogException(e.InnerException ?? e); return; }
            output(spec + " = " + Format(value));
        }

        /// <summary>The value of a field or property (any access) of the target, or of the type when static.</summary>
        static bool ReadMember(object target, Type t, string member, out object value)
        {
            // A field wins over a property. The result is false only when neither exists, so a
            // member holding null still counts as found, and a throwing getter reaches the caller
            // as TargetInvocationException.
            value = null;
            FieldInfo f = Member.Field(t, member);
            if (f != null) { value = f.GetValue(target); return true; }
            PropertyInfo p = Member.Property(t, member);
            if (p == null) return false;
            value = p.GetValue(target);
            return true;
        }

        void PrintObject(GameObject go, string path)
        {
            // activeSelf and activeInHierarchy are told apart, so an object switched on under an
            // inactive parent shows as such.
            output(path + " [" + (go.activeSelf ? go.activeInHierarchy ? "active" : "active, parent inactive" : "inactive") + "] tag=" + go.tag
                + " layer=" + go.layer + " position=" + Format(go.transform.position));
            output("  components: " + string.Join(", ", go.GetComponents<Component>().Select(DescribeComponent)));
            List<string> children = new List<string>();
            foreach (Transform c in go.transform) children.Add(c.name + (c.gameObject.activeSelf ? "" : " (inactive)"));
            output("  children: " + (children.Count == 0 ? "none" : string.Join(", ", children)));
        }

        static string DescribeComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            return c.GetType().Name + (b != null && !b.enabled ? " (disabled)" : "");
        }

        void PrintTree(Transform t, string indent)
        {
            // Transform is left out of each line, and children are indented two more spaces per
            // level.
            output(indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + ": "
                + string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(DescribeComponent)));
            foreach (Transform c in t) PrintTree(c, indent + "  ");
        }

        void Prefs()
        {
            foreach (var kv in PlayerPrefs.All) output("prefs: " + kv.Key + " = " + Format(kv.Value));
        }

        public static string Format(object v)
        {
            // Unity objects print by name, and a destroyed one prints as null. Floats and doubles
            // keep at most three decimals: 1.23456 prints as 1.235 and 2.0 as 2. Quaternions print
            // as Euler angles, and collections print recursively in brackets.
            if (v == null) return "null";
            Object uo = v as Object;
            if (!ReferenceEquals(uo, null)) return uo ? uo.name : "null";
            if (v is string) return (string)v;
            if (v is float) return ((float)v).ToString("0.###", Inv);
            if (v is double) return ((double)v).ToString("0.###", Inv);
            if (v is Vector3) { Vector3 x = (Vector3)v; return "(" + Format(x.x) + ", " + Format(x.y) + ", " + Format(x.z) + ")"; }
            if (v is Vector2) { Vector2 x = (Vector2)v; return "(" + Format(x.x) + ", " + Format(x.y) + ")"; }
            if (v is Color) { Color x = (Color)v; return "(" + Format(x.r) + ", " + Format(x.g) + ", " + Format(x.b) + ", " + Format(x.a) + ")"; }
            if (v is Quaternion) return Format(((Quaternion)v).eulerAngles);
            if (v is IEnumerable && !(v is string)) return "[" + string.Join(", ", ((IEnumerable)v).Cast<object>().Select(Format)) + "]";
            // IFormattable values such as ints use the invariant culture, so output matches on
            // every machine.
            if (v is IFormattable) return ((IFormattable)v).ToString(null, Inv);
            return v.ToString();
        }
    }
}
