// Stand-in for UnityEngine.Resources, TextAsset and ScriptableObject (Unity engine). Resources.Load reads
// Resources/<name>.*: text files as TextAssets, <name>.json as a ScriptableObject's values or as a prefab,
// blank placeholders for views and art that are not there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] textExtensions = { ".txt", ".xml", ".csv", ".json", ".bytes", ".html", ".htm", ".yaml" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string m_Root;

        /// <summary>The Resources folder (next to the program unless set).</summary>
        public static string Root
        {
            get { return m_Root ?? (m_Root = Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set { m_Root = value; cache.Clear(); }
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            string key = Kind(systemTypeInstance) + ":" + path;
            Object found;
            if (cache.TryGetValue(key, out found) && Object.IsAlive(found)) return Pick(found, systemTypeInstance);
            found = LoadUncached(path, systemTypeInstance);
            if (found != null) cache[key] = found;
            return Pick(found, systemTypeInstance);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path ?? "");
            if (!Directory.Exists(dir)) return list.ToArray();
            HashSet<string> names = new HashSet<string>();
            foreach (string f in Directory.GetFiles(dir)) names.Add(Path.GetFileNameWithoutExtension(f));
            foreach (string n in names)
            {
                T item = Load<T>(string.IsNullOrEmpty(path) ? n : path.TrimEnd('/') + "/" + n);
                if (item != null) list.Add(item);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Does nothing in this stub, and the cached object stays cached. In Unity it frees the
        /// asset from memory, so a later Load reads it again.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        /// <summary>
        /// Unloads nothing and returns an operation that is already complete. In Unity, unloading
        /// the assets that are no longer referenced runs over later frames.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { AsyncOperation op = new AsyncOperation(); op.Complete(); return op; }

        static string Kind(Type t)
        {
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return "prefab";
            return t.FullName;
        }

        static Object Pick(Object found, Type t)
        {
            if (found == null) return null;
            if (t.IsInstanceOfType(found)) return found;
            GameObject go = found as GameObject;
            if (go != null && typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
            return null;
        }

        static string FindFile(string path, params string[] extensions)
        {
            foreach (string ext in extensions)
            {
                string f = Path.Combine(Root, path + ext);
                if (File.Exists(f)) return f;
            }
            return null;
        }

        static Object LoadUncached(string path, Type t)
        {
            string name = Path.GetFileName(path);
            string json = FindFile(path, ".json");
            if (t == typeof(TextAsset) || (t == typeof(Object) && json == null))
            {
                string file = FindFile(path, textExtensions);
                if (file != null) return new TextAsset(File.ReadAllText(file)) { name = name };
                if (t == typeof(TextAsset)) return null;
                // An image file found here gives a blank 2x2 texture, unlike Unity, which loads
                // the file's pixels.
                if (FindFile(path, ".png", ".jpg") != null) return new Texture2D(2, 2) { name = name };
                return null;
            }
            bool prefab = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(Object);
            if (prefab)
            {
                if (json != null) return JsonAssets.BuildPrefab(File.ReadAllText(json), name);
                // With no JSON file this still returns a new object rather than null. Unity
                // returns null when nothing exists at the path.
                return BlankPrefab(name, t);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t))
            {
                if (json == null || t.IsAbstract) return null;
                ScriptableObject so = ScriptableObject.Create(t);
                so.name = name;
                JsonAssets.ApplyObject(so, JsonDocument.Parse(File.ReadAllText(json)).RootElement, null);
                so.Awaken();
                return so;
            }
            if (t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(Material) || t == typeof(AudioClip))
            {
                // These types give a blank object whether or not a file exists, and never the
                // file's content. Unity returns null for a missing asset and the real data
                // otherwise.
                Object blank = t == typeof(Texture) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(t, true);
                blank.name = name;
                return blank;
            }
            return null;
        }

        static GameObject BlankPrefab(string name, Type t)
        {
            EngineLoop.creatingAsset = true;
            try
            {
                GameObject go = new GameObject(name);
                if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                {
                    Component c = go.AddComponent(t);
                    Serializer.FillPlaceholders(c);
                }
                return go;
            }
            finally { EngineLoop.creatingAsset = false; }
        }
    }

    /// <summary>Builds prefabs and fills objects from the JSON files under Resources.</summary>
    public static class JsonAssets
    {
        /// <summary>{"name","tag","layer","active","components":{"Type":{field:value}},"children":[...]};
        /// "@child/path" and "@child/path.Type" refer to objects of the same prefab.</summary>
        public static GameObject BuildPrefab(string json, string name)
        {
            JsonElement root = JsonDocument.Parse(json).RootElement;
            EngineLoop.creatingAsset = true;
            try
            {
                List<KeyValuePair<Component, JsonElement>> fills = new List<KeyValuePair<Component, JsonElement>>();
                GameObject go = BuildObject(root, null, name, fills);
                foreach (var pair in fills) ApplyObject(pair.Key, pair.Value, go);
                return go;
            }
            finally { EngineLoop.creatingAsset = false; }
        }

        static GameObject BuildObject(JsonElement e, Transform parent, string defaultName, List<KeyValuePair<Component, JsonElement>> fills)
        {
            JsonElement v;
            GameObject go = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : defaultName);
            if (parent != null) go.transform.SetParent(parent, false);
            if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (e.TryGetProperty("layer", out v)) go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
            if (e.TryGetProperty("active", out v)) go.m_ActiveSelf = v.GetBoolean();
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonProperty p in v.EnumerateObject())
                {
                    Type type = TypeFinder.Find(p.Name);
                    if (type == null) throw new Exception("Resources: no component type " + p.Name);
                    Component c = go.GetComponent(type);
                    if (c == null || c.GetType() != type) c = go.AddComponent(type);
                    fills.Add(new KeyValuePair<Component, JsonElement>(c, p.Value));
                }
            }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) BuildObject(child, go.transform, "GameObject", fills);
            return go;
        }

        /// <summary>Sets the fields (or properties) named in the JSON object on the target.</summary>
        public static void ApplyObject(object target, JsonElement e, GameObject prefabRoot)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            Type type = target.GetType();
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = Member.Field(type, p.Name);
                if (f != null) { f.SetValue(target, Convert(p.Value, f.FieldType, prefabRoot)); continue; }
                PropertyInfo prop = Member.Property(type, p.Name);
                if (prop != null && prop.CanWrite) { prop.SetValue(target, Convert(p.Value, prop.PropertyType, prefabRoot)); continue; }
                throw new Exception("Resources: " + type.Name + " has no field " + p.Name);
            }
        }

        public static object Convert(JsonElement e, Type t, GameObject prefabRoot)
        {
            if (e.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t == typeof(bool)) return e.GetBoolean();
            if (t.IsPrimitive) return System.Convert.ChangeType(e.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (t == typeof(LayerMask)) return (LayerMask)e.GetInt32();
            if (typeof(Object).IsAssignableFrom(t)) return Reference(e.GetString(), t, prefabRoot);
            if (t.IsArray)
            {
                List<object> items = new List<object>();
                foreach (JsonElement x in e.EnumerateArray()) items.Add(Convert(x, t.GetElementType(), prefabRoot));
                Array arr = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(items[i], i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                System.Collections.IList list = (System.Collections.IList)Activator.CreateInstance(t);
                foreach (JsonElement x in e.EnumerateArray()) list.Add(Convert(x, t.GetGenericArguments()[0], prefabRoot));
                return list;
            }
            if (e.ValueKind == JsonValueKind.Array && t.IsValueType)
            {
                // vectors, quaternions and colours as [x, y, z(, w)]
                object v = Activator.CreateInstance(t);
                FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int i = 0;
                foreach (JsonElement x in e.EnumerateArray()) { if (i < fs.Length) fs[i].SetValue(v, System.Convert.ChangeType(x.GetDouble(), fs[i].FieldType)); i++; }
                return v;
            }
            object inst = Serializer.NewInstance(t);
            Serializer.InitDefaults(inst);
            ApplyObject(inst, e, prefabRoot);
            return inst;
        }

        static Object Reference(string s, Type t, GameObject prefabRoot)
        {
            if (string.IsNullOrEmpty(s)) return null;
            if (s.StartsWith("@") && prefabRoot != null)
            {
                string path = s.Substring(1);
                string typeName = null;
                int dot = path.LastIndexOf('.');
                if (dot >= 0 && path.IndexOf('/', dot) < 0) { typeName = path.Substring(dot + 1); path = path.Substring(0, dot); }
                Transform tr = path.Length == 0 ? prefabRoot.transform : prefabRoot.transform.Find(path);
                if (tr == null) throw new Exception("Resources: no child " + path + " in " + prefabRoot.name);
                if (typeName != null) return tr.gameObject.GetComponent(TypeFinder.Find(typeName));
                if (t == typeof(GameObject)) return tr.gameObject;
                if (t == typeof(Transform)) return tr;
                return tr.gameObject.GetComponent(t);
            }
            return Resources.Load(s, t);
        }
    }

    /// <summary>Finds a field or property through the class hierarchy, any access.</summary>
    public static class Member
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType) { FieldInfo f = t.GetField(name, Any); if (f != null) return f; }
            return null;
        }
        public static PropertyInfo Property(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (PropertyInfo p in t.GetProperties(Any))
                    if (p.Name == name && p.GetIndexParameters().Length == 0) return p;
            return null;
        }
    }

    /// <summary>Finds the game's types by short or full name.</summary>
    public static class TypeFinder
    {
        static Dictionary<string, Type> byName;

        public static Type Find(string name)
        {
            if (byName == null)
            {
                byName = new Dictionary<string, Type>();
                foreach (Type t in typeof(Object).Assembly.GetTypes())
                {
                    if (t.IsNested && t.IsEnum) byName[t.DeclaringType.Name + "." + t.Name] = t;
                    if (t.FullName != null) byName[t.FullName] = t;
                    // a game class wins over an engine or library class of the same short name
                    Type old;
                    if (!byName.TryGetValue(t.Name, out old) || (old.Namespace != null && t.Namespace == null)) byName[t.Name] = t;
                }
            }
            Type found;
            return byName.TryGetValue(name, out found) ? found : null;
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; }
        public string text { get { return m_Text; } }
        /// <summary>
        /// Re-encodes the text as UTF-8. A binary .bytes file read through ReadAllText need not
        /// give back its original bytes, whereas Unity returns the raw file contents.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
        public override string ToString() { return m_Text; }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(string className) { return CreateInstance(TypeFinder.Find(className)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = Create(type);
            so.Awaken();
            return so;
        }

        /// <summary>A new instance with its defaults, before its values are read and Awake runs.</summary>
        internal static ScriptableObject Create(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.InitDefaults(so);
            return so;
        }

        internal void Awaken() { Send("Awake"); Send("OnEnable"); }

        internal void SendDestroyMessages() { Send("OnDisable"); Send("OnDestroy"); }

        void Send(string message)
        {
            for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try { m.Invoke(this, null); }
                catch (TargetInvocationException e) { EngineLoop.LogException(e.InnerException ?? e); }
                return;
            }
        }
    }
}
