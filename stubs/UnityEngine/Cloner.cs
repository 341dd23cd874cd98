// Stand-in for the Unity engine's Instantiate (internal): deep copy of a hierarchy and its serialized fields, references remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            Component srcComp = original as Component;
            if (srcGo == null && srcComp == null)
            {
                Object copy = original.ShallowClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            if (srcGo == null) srcGo = srcComp.gameObject;

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            Engine.BeginBuild();
            GameObject clone;
            try
            {
                clone = CloneTree(srcGo, map);
                clone.name = srcGo.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
                Transform t = clone.transform;
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                    if (parent != null) t.SetParent(parent, true);
                }
                else if (parent != null && !worldSpace) t.SetParent(parent, false);
                else
                {
                    t.position = srcGo.transform.position;
                    t.rotation = srcGo.transform.rotation;
                    if (parent != null) t.SetParent(parent, true);
                }
            }
            finally { Engine.EndBuild(); }
            if (srcComp != null) return map[srcComp];
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            bool rect = src.transform is RectTransform;
            GameObject go = new GameObject(src.name, rect ? new Type[] { typeof(RectTransform) } : new Type[0]);
            go.tag = src.tag;
            go.layer = src.layer;
            go.SetActiveFlag(src.activeSelf);
            map[src] = go;
            Transform st = src.transform, dt = go.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            if (rect) CopyFields(st, dt, map);
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component nc = go.AddComponentRaw(c.GetType());
                map[c] = nc;
            }
            foreach (Transform child in st.children)
            {
                if (child.gameObject.destroyed) continue;
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(dt, false);
            }
            return go;
        }

        // A delegate on an object inside the copied hierarchy is bound to its copy; others stay as they are.
        static Delegate Rebind(Delegate d, Dictionary<Object, Object> map)
        {
            Delegate[] parts = d.GetInvocationList();
            bool changed = false;
            for (int i = 0; i < parts.Length; i++)
            {
                Object target = parts[i].Target as Object;
                Object mapped;
                if (!(target is null) && map.TryGetValue(target, out mapped))
                {
                    parts[i] = Delegate.CreateDelegate(parts[i].GetType(), mapped, parts[i].Method);
                    changed = true;
                }
            }
            return changed ? Delegate.Combine(parts) : d;
        }

        static bool IsEngineType(Type t) { return t.Assembly == engineAssembly; }

        // Fields that a copy carries: engine stand-in types all but [NonSerialized]; game types and
        // MonoBehaviours the serialized ones (public or [SerializeField], of a type Unity serializes).
        static IEnumerable<FieldInfo> Fields(Type type, bool serializedOnly)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    if (t == typeof(Behaviour) || !serializedOnly) { yield return f; continue; }
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType)) yield return f;
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Delegate fields count as serializable here, so Cloner copies them and rebinds their
            // targets; Unity's serializer does not serialize delegates, so its Instantiate does
            // not copy them.
            if (typeof(Delegate).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType) return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            bool serializedOnly = src is MonoBehaviour || !IsEngineType(src.GetType());
            foreach (FieldInfo f in Fields(src.GetType(), serializedOnly))
                f.SetValue(dst, Copy(f.GetValue(src), map, 0));
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!(o is null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Delegate) return Rebind((Delegate)v, map);
            if (depth > 10 || (t.IsValueType && IsEngineType(t))) return v;
            Array arr = v as Array;
            if (arr != null)
            {
                Array na = (Array)arr.Clone();
                if (arr.Rank == 1)
                    for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)v;
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object e in src) nl.Add(Copy(e, map, depth + 1));
                return nl;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition)
            {
                object n;
                try { n = Activator.CreateInstance(t, true); }
                catch (Exception) { n = RuntimeHelpers.GetUninitializedObject(t); }
                bool serializedOnly = !IsEngineType(t);
                foreach (FieldInfo f in Fields(t, serializedOnly)) f.SetValue(n, Copy(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;   // engine-owned reference or value kept as it is
        }
    }
}
