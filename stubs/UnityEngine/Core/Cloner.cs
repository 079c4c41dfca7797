// Stand-in for the Unity engine: Instantiate's copying of objects and GameObject hierarchies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if (go == null && comp == null)
            {
                Dictionary<object, object> none = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                Object copy = (Object)New(original.GetType());
                CopyFields(original, copy, none, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (go == null) go = comp.gameObject;

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            EngineLoop.BeginDefer();
            GameObject clone;
            try
            {
                clone = CloneNode(go, null, map, sources);
                clone.name = go.name + "(Clone)";
                foreach (Component src in sources)
                {
                    CopyFields(src, map[src], map, 0);
                }
                Transform t = clone.transform;
                if (parent != null) t.SetParent(parent, worldStays);
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
            }
            finally
            {
                EngineLoop.EndDefer();
            }
            if (comp != null) return (Object)map[comp];
            return clone;
        }

        static GameObject CloneNode(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject g = new GameObject(src.name);
            g.activeFlag = src.activeFlag;
            g.tag = src.tag;
            g.layer = src.layer;
            map[src] = g;
            Transform st = src.transform;
            Transform t = g.transform;
            map[st] = t;
            t.localPos = st.localPos;
            t.localRot = st.localRot;
            t.localScl = st.localScl;
            RectTransform sr = st as RectTransform;
            RectTransform r = t as RectTransform;
            if (sr != null && r != null)
            {
                r.anchorMinValue = sr.anchorMinValue;
                r.anchorMaxValue = sr.anchorMaxValue;
                r.pivotValue = sr.pivotValue;
                r.sizeDeltaValue = sr.sizeDeltaValue;
            }
            if (parent != null)
            {
                t.parentValue = parent;
                parent.children.Add(t);
            }
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.isDestroyed) continue;
                Component nc = (Component)New(c.GetType());
                nc.owner = g;
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)nc).enabledFlag = b.enabledFlag;
                g.components.Add(nc);
                map[c] = nc;
                sources.Add(c);
                EngineLoop.ComponentAdded(nc);
            }
            foreach (Transform child in st.children.ToArray())
            {
                if (!child.isDestroyed) CloneNode(child.owner, t, map, sources);
            }
            return g;
        }

        static object New(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)) break;
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsStatic || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine)
                    {
                        bool serialized = (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0) || f.IsDefined(typeof(SerializeField), true);
                        if (!serialized || f.IsInitOnly) continue;
                    }
                    object value;
                    if (TryCopy(f.GetValue(src), map, depth, out value)) f.SetValue(dst, value);
                }
            }
        }

        static bool TryCopy(object v, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            // A null value stays null in the copy, whereas Unity's serializer has no null for a
            // field holding a plain Serializable class and gives the clone a new instance of that
            // class instead.
            if (v == null || v is string || v.GetType().IsValueType) return true;
            Object o = v as Object;
            if (o != null)
            {
                object mapped;
                if (map.TryGetValue(o, out mapped)) result = mapped;
                return true;
            }
            if (depth > 8 || v is Delegate) return false;
            Type type = v.GetType();
            Array a = v as Array;
            // Arrays and lists are copied element by element here, and so are arrays or lists
            // nested inside them; Unity's serializer skips a field whose elements are themselves
            // arrays or lists, so a Unity clone keeps that field's default value.
            if (a != null)
            {
                if (a.Rank != 1) return false;
                Array na = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    object e;
                    if (TryCopy(a.GetValue(i), map, depth + 1, out e)) na.SetValue(e, i);
                }
                result = na;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)v)
                {
                    object e;
                    if (TryCopy(item, map, depth + 1, out e)) nl.Add(e);
                }
                result = nl;
                return true;
            }
            string ns = type.Namespace ?? "";
            if (ns == "System" || ns.StartsWith("System.")) return false;
            if ((type.Attributes & TypeAttributes.Serializable) == 0 && !IsEngineType(type)) return false;
            // The copy is built from the value's own runtime type, so a derived instance in a
            // base-typed or interface-typed field keeps its type; without SerializeReference,
            // Unity serializes such a field by its declared type and does not serialize
            // interface-typed fields at all.
            object copy = New(type);
            CopyFields(v, copy, map, depth + 1);
            result = copy;
            return true;
        }
    }
}
