// Stand-in for the Unity engine's object registry and message dispatch (internal): lifecycle by name, no rendering.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();   // live scene objects, creation order
        internal static readonly List<Component> components = new List<Component>();  // live components, creation order
        internal static readonly List<Component> pending = new List<Component>();     // created or changed during a build
        static readonly HashSet<Component> pendingSet = new HashSet<Component>(ReferenceEqualityComparer.Instance);
        internal static readonly List<Component> startQueue = new List<Component>();
        internal static int buildDepth;   // > 0: scene builder / Instantiate running, no messages
        internal static int assetDepth;   // > 0: prefab template being built
        internal static int nextId = 1;

        // List removal and search by reference (Object's == treats all destroyed objects as equal).
        internal static int IndexOfRef<T>(List<T> list, T item) where T : class { return list.FindIndex(x => ReferenceEquals(x, item)); }
        internal static void RemoveRef<T>(List<T> list, T item) where T : class { int i = IndexOfRef(list, item); if (i >= 0) list.RemoveAt(i); }

        internal static bool Deferred { get { return buildDepth > 0 || assetDepth > 0; } }

        internal static void BeginBuild() { buildDepth++; }

        internal static void EndBuild()
        {
            buildDepth--;
            if (buildDepth > 0 || assetDepth > 0) return;
            Component[] list = pending.ToArray();
            pending.Clear();
            pendingSet.Clear();
            foreach (Component c in list) Sync(c);
        }

        internal static void Register(GameObject go)
        {
            if (assetDepth > 0) go.isAsset = true; else objects.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c.gameObject.isAsset) return;
            components.Add(c);
            if (Deferred) Defer(c);
        }

        static void Defer(Component c)
        {
            if (pendingSet.Add(c)) pending.Add(c);
        }

        // Brings a component's messages in line with its object's state: Awake, OnEnable/OnDisable.
        internal static void Sync(Component c)
        {
            if (c == null || c.gameObject.isAsset || c is Transform) return;
            if (Deferred) { Defer(c); return; }
            if (!c.gameObject.activeInHierarchy)
            {
                if (c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) Scheduler.StopAll(mb);
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
                if (c == null) return;
            }
            bool want = c.gameObject.activeInHierarchy && c.IsEnabled;
            if (want && !c.enableSent)
            {
                c.enableSent = true;
                Call(c, "OnEnable");
                if (!c.started && IndexOfRef(startQueue, c) < 0) startQueue.Add(c);
            }
            else if (!want && c.enableSent)
            {
                c.enableSent = false;
                Call(c, "OnDisable");
            }
        }

        internal static void SyncTree(GameObject go)
        {
            if (go.isAsset) return;
            foreach (Component c in go.components.ToArray()) Sync(c);
            foreach (Transform t in go.transform.children.ToArray()) SyncTree(t.gameObject);
        }

        // --- destruction ---
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) { DestroyObject(go); return; }
            Component c = obj as Component;
            if (c != null)
            {
                // Destroying a Transform here destroys its whole GameObject, while Unity refuses
                // to destroy a Transform, logs an error and leaves the object alive.
                if (c is Transform) { DestroyObject(c.gameObject); return; }
                DestroyComponent(c);
                RemoveRef(c.gameObject.components, c);
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c.enableSent && !c.destroyed) { c.enableSent = false; Call(c, "OnDisable"); }
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray()) DestroyComponent(c);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                RemoveRef(objects, g);
            }
            if (go.transform.parent is object) RemoveRef(go.transform.parent.children, go.transform);
        }

        static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform t in go.transform.children) Collect(t.gameObject, tree);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enableSent) { c.enableSent = false; Call(c, "OnDisable"); }
            if (c.awoken && !(c is Transform)) Call(c, "OnDestroy");
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) { Scheduler.StopAll(mb); Scheduler.CancelInvoke(mb, null); }
            c.destroyed = true;
            RemoveRef(components, c);
            RemoveRef(startQueue, c);
            if (pendingSet.Remove(c)) RemoveRef(pending, c);
        }

        internal static void ProcessDestroys()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                KeyValuePair<Object, float> e = destroyQueue[i];
                if (e.Value <= Time.time)
                {
                    destroyQueue.RemoveAt(i); i--;
                    DestroyNow(e.Key);
                }
            }
        }

        // --- message dispatch by name ---
        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        internal static MethodInfo[] Methods(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!methodCache.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                methodCache[type] = byName;
            }
            MethodInfo[] found;
            if (!byName.TryGetValue(name, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
                found = list.ToArray();
                byName[name] = found;
            }
            return found;
        }

        internal static bool HasMethod(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

        // Picks the method for the argument: one parameter accepting it first, else no parameter.
        internal static MethodInfo Pick(MethodInfo[] ms, object arg, bool hasArg, out bool withArg)
        {
            withArg = false;
            if (hasArg)
                foreach (MethodInfo m in ms)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                    { withArg = true; return m; }
                }
            foreach (MethodInfo m in ms)
                if (m.GetParameters().Length == 0) return m;
            return null;
        }

        internal static bool Call(Component c, string name) { return Call(c, name, null, false); }

        internal static bool Call(Component c, string name, object arg, bool hasArg)
        {
            bool withArg;
            MethodInfo m = Pick(Methods(c.GetType(), name), arg, hasArg, out withArg);
            if (m == null) return false;
            Invoke(m, c, withArg ? new object[] { arg } : null);
            return true;
        }

        internal static object Invoke(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        // Sends a message to every component of the object (active objects only).
        internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options)
        {
            if (go.isAsset || go.destroyed || !go.activeInHierarchy) return;
            bool got = false;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour && !c.destroyed && Call(c, name, arg, hasArg)) got = true;
            if (!got && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Lifecycle message to every live component that takes it (engine stand-ins included).
        internal static void Broadcast(string name, object arg, bool hasArg, Func<Component, bool> filter)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !HasMethod(c, name)) continue;
                if (filter != null && !filter(c)) continue;
                Call(c, name, arg, hasArg);
            }
        }

        internal static void RunStarts()
        {
            for (int i = 0; i < startQueue.Count; i++)
            {
                Component c = startQueue[i];
                if (c.destroyed || c.started) { startQueue.RemoveAt(i); i--; continue; }
                if (!c.enableSent) continue;
                startQueue.RemoveAt(i); i--;
                c.started = true;
                Call(c, "Start");
            }
        }

        internal static void RunUpdates(string name)
        {
            Broadcast(name, null, false, c => c.started && c.enableSent);
        }

        internal static void Clear()
        {
            foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); components.Clear(); pending.Clear(); pendingSet.Clear(); startQueue.Clear(); destroyQueue.Clear();
            buildDepth = 0; assetDepth = 0;
        }
    }
}
