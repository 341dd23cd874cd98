// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built by host-registered builders at the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int index;
        internal string m_name;
        public string name { get { return m_name; } }
        public static bool operator ==(Scene a, Scene b) { return a.index == b.index && a.m_name == b.m_name; }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object o) { return o is Scene && (Scene)o == this; }
        public override int GetHashCode() { return index; }
    }

    public static class SceneManager
    {
        internal static readonly List<KeyValuePair<string, Action>> builders = new List<KeyValuePair<string, Action>>();
        internal static Scene active = new Scene { index = -1, m_name = null };
        internal static int pendingIndex = -1;
        internal static AsyncOperation pendingOp;

        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode is not passed on, so an Additive load still destroys the old root objects and
        /// replaces the scene, unlike the engine. LoadSceneAsync below behaves the same way.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Request(IndexOf(sceneName), sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Request(IndexOf(sceneName), sceneName); }

        static int IndexOf(string sceneName)
        {
            for (int i = 0; i < builders.Count; i++)
                if (string.Equals(builders[i].Key, sceneName, StringComparison.OrdinalIgnoreCase)) return i;
            return -1;
        }

        static AsyncOperation Request(int index, string what)
        {
            if (index < 0 || index >= builders.Count)
            {
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            if (pendingOp != null) pendingOp.m_done = true;
            pendingIndex = index;
            pendingOp = new AsyncOperation();
            return pendingOp;
        }

        // Done at the start of a frame: old scene objects go, the builder makes the new scene.
        internal static void ProcessPending()
        {
            if (pendingIndex < 0) return;
            int index = pendingIndex;
            AsyncOperation op = pendingOp;
            pendingIndex = -1;
            pendingOp = null;
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.transform.parent is null && !go.dontDestroy) Engine.DestroyNow(go);
            active = new Scene { index = index, m_name = builders[index].Key };
            Engine.BeginBuild();
            try { builders[index].Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { Engine.EndBuild(); }
            Engine.Broadcast("OnLevelWasLoaded", index, true, c => c.awoken && c.gameObject.activeInHierarchy);
            op.m_done = true;
        }

        internal static void Reset()
        {
            builders.Clear();
            active = new Scene { index = -1, m_name = null };
            pendingIndex = -1;
            pendingOp = null;
        }
    }
}
