// Stand-in for Unity's Instantiate (Unity engine): a deep copy of the hierarchy and every serialized field,
// references inside the copy remapped to the copy, Awake/OnEnable at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
            if (srcGo == null) return CloneAsset(original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            EngineLoop.BeginBatch();
            try
            {
                GameObject root = CloneTree(srcGo, map);
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                {
                    Component src = pair.Key as Component;
                    if (src == null) continue;
                    Component dst = (Component)pair.Value;
                    Serializer.CopyFields(src, dst, map, 0);
                    Behaviour sb = src as Behaviour;
                    if (sb != null) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
                }
                root.name = srcGo.name + "(Clone)";
                Transform t = root.transform;
                if (position.HasValue)
                {
                    t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent != null && !worldSpace) t.SetParent(parent, false);
                else
                {
                    t.position = srcGo.transform.position;
                    t.rotation = srcGo.transform.rotation;
                    if (parent != null) t.SetParent(parent, true);
                }
            }
            finally
            {
                EngineLoop.EndBatch();
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            bool asset = EngineLoop.creatingAsset;
            GameObject dst = new GameObject(src.name);
            map[src] = dst;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.isStatic = src.isStatic;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            if (src.transform is RectTransform) dst.AddComponent<RectTransform>();
            map[src.transform] = dst.transform;
            Transform st = src.transform, dt = dst.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.isDestroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = dst;
                dst.components.Add(copy);
                map[c] = copy;
            }
            // registered before the children, so a copy wakes parent first, as Unity's activation does
            foreach (Component c in dst.components.ToArray())
                if (!(c is Transform)) EngineLoop.ComponentAdded(c);
            foreach (Transform child in st.children.ToArray())
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(dt, false);
            }
            // Transform state (RectTransform's too) copied after the hierarchy exists
            Serializer.CopyFields(st, dt, map, 0);
            return dst;
        }

        static Object CloneAsset(Object original)
        {
            Type t = original.GetType();
            Object copy = original is ScriptableObject
                ? ScriptableObject.Create(t)
                : (Object)Serializer.NewInstance(t);
            Serializer.CopyFields(original, copy, null, 0);
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject) ((ScriptableObject)copy).Awaken();
            return copy;
        }
    }
}
