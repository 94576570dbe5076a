// Stand-in for Unity's serialization rules (Unity engine): which fields are serialized, their defaults at
// creation (empty arrays and Lists, "" strings, serializable classes and UnityEvents made), the deep copy
// Instantiate makes, and the blank placeholders for unset references of laid-out objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Serializer
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Engine stand-in classes keep their state in private fields: all of them are copied.</summary>
        internal static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine", StringComparison.Ordinal) && ns != "UnityEngine.UI.Extensions";
        }

        static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(GameObject) || t == typeof(Transform) || t == typeof(ScriptableObject);
        }

        /// <summary>The fields Unity would serialize for this type (base classes first).</summary>
        public static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] result;
            if (fieldCache.TryGetValue(type, out result)) return result;
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && !IsCoreType(t); t = t.BaseType) chain.Insert(0, t);
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in chain)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    // Unity also serializes an auto-property's backing field marked [field:
                    // SerializeField], but this stub skips every compiler-generated field of a
                    // non-engine type. Such a property is therefore neither defaulted by
                    // InitDefaults nor copied by CopyFields here.
                    if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !engine) continue;
                    if (engine) { list.Add(f); continue; }
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!IsSerializableType(f.FieldType, 0)) continue;
                    list.Add(f);
                }
            }
            fieldCache[type] = result = list.ToArray();
            return result;
        }

        internal static bool IsSerializableType(Type t, int depth)
        {
            if (depth > 1) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
            if (t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (IsEngineType(t) && t.IsValueType) return true;
            if (t.IsGenericType && !typeof(Events.UnityEventBase).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }

        static bool IsPlainSerializableClass(Type t)
        {
            return t.IsClass && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                && IsSerializableType(t, 0);
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---------------------------------------------------------------- defaults at creation
        /// <summary>Serialized fields still null get Unity's defaults: "" strings, empty arrays and Lists,
        /// new serializable classes (UnityEvents included).</summary>
        public static void InitDefaults(object target) { InitDefaults(target, 0); }

        static void InitDefaults(object target, int depth)
        {
            if (target == null || depth > 6) return;
            if (IsEngineType(target.GetType()) && !(target is Events.UnityEventBase)) return;
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (typeof(Object).IsAssignableFrom(t) || t.IsValueType) continue;
                object v = f.GetValue(target);
                if (v != null)
                {
                    if (IsPlainSerializableClass(t)) InitDefaults(v, depth + 1);
                    continue;
                }
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (IsPlainSerializableClass(t) && !t.IsAbstract && depth < 6)
                {
                    object inst = NewInstance(t);
                    InitDefaults(inst, depth + 1);
                    f.SetValue(target, inst);
                }
            }
        }

        // ---------------------------------------------------------------- copy (Instantiate)
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        internal static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object uo = v as Object;
            if (uo != null)
            {
                Object mapped;
                return map != null && map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (depth > 8) return v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)v) list.Add(CopyValue(o, t.GetGenericArguments()[0], map, depth + 1));
                return list;
            }
            if (t.IsValueType) return v;
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t))
            {
                object inst = NewInstance(t);
                CopyFields(v, inst, map, depth + 1);
                return inst;
            }
            return v;
        }

        // ---------------------------------------------------------------- placeholders
        static readonly Dictionary<Type, Type> concreteFor = new Dictionary<Type, Type>
        {
            { typeof(Collider), typeof(BoxCollider) }, { typeof(Renderer), typeof(MeshRenderer) },
            { typeof(UI.Graphic), typeof(UI.Image) }, { typeof(UI.MaskableGraphic), typeof(UI.Image) },
            { typeof(UI.Selectable), typeof(UI.Button) }, { typeof(Texture), typeof(Texture2D) },
        };

        /// <summary>Every serialized reference that is still null gets a blank placeholder: a child named after
        /// the field carrying that component type, or a blank asset. Fields named in skip are left alone.</summary>
        public static void FillPlaceholders(Component c, ICollection<string> skip = null)
        {
            if (c == null || IsEngineType(c.GetType())) return;
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                Type t = f.FieldType;
                if (!typeof(Object).IsAssignableFrom(t) || (skip != null && skip.Contains(f.Name))) continue;
                Object cur = f.GetValue(c) as Object;
                if (!ReferenceEquals(cur, null)) continue;
                // Unity leaves an unassigned serialized reference null. Here each one that is
                // still null gets a new child GameObject under this component's transform, with
                // the needed component added, or a newly made asset.
                Object value = Placeholder(t, f.Name, c.transform);
                if (value != null) f.SetValue(c, value);
            }
        }

        static Object Placeholder(Type t, string name, Transform parent)
        {
            Type concrete;
            if (concreteFor.TryGetValue(t, out concrete)) t = concrete;
            if (t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract))
            {
                GameObject child = new GameObject(name);
                child.transform.SetParent(parent, false);
                if (t == typeof(GameObject)) return child;
                if (t == typeof(Transform)) return child.transform;
                return child.AddComponent(t);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract)
            {
                ScriptableObject so = ScriptableObject.CreateInstance(t);
                so.name = name;
                return so;
            }
            if (!t.IsAbstract && t != typeof(Object) && !typeof(Component).IsAssignableFrom(t)
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                Object asset = (Object)Activator.CreateInstance(t, true);
                asset.name = name;
                return asset;
            }
            return null;
        }
    }
}
