// Stand-in host controls for the Unity engine (core part): frames, scenes, prefabs, input, contacts, reset. Only the host and tests call these.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class StandIn
    {
        static partial void PluginsFrame();
        static partial void UIFrame();
        static partial void ResetPlugins();
        static partial void ResetUI();
        static partial void ResetState();

        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string DataPath
        {
            get { return Application.m_persistentDataPath; }
            set { Application.m_persistentDataPath = value; if (!string.IsNullOrEmpty(value)) Directory.CreateDirectory(value); }
        }

        public static void SetSeed(int seed) { Random.Seed(seed); }

        // --- scenes and prefabs ---
        public static void RegisterScene(string name, Action build)
        {
            SceneManager.builders.Add(new KeyValuePair<string, Action>(name, build));
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Resources.prefabBuilders[path.Trim('/')] = build;
        }

        // An asset template: it and all made under it while build runs get no messages and no search finds them.
        public static GameObject Prefab(string name, Action<GameObject> build)
        {
            Engine.assetDepth++;
            try
            {
                GameObject root = new GameObject(name);
                if (build != null) build(root);
                return root;
            }
            finally { Engine.assetDepth--; }
        }

        // --- frames ---
        public static void Step(float dt = 1f / 60f)
        {
            Time.Advance(dt);
            SceneManager.ProcessPending();
            PluginsFrame();
            UIFrame();
            Engine.RunStarts();
            FixedUpdates();
            Engine.RunUpdates("Update");
            Scheduler.Resume(false);
            Scheduler.RunInvokes();
            Engine.RunUpdates("LateUpdate");
            Engine.RunUpdates("OnGUI");
            Scheduler.Resume(true);
            Engine.ProcessDestroys();
        }

        static void FixedUpdates()
        {
            if (Time.fixedDeltaTime <= 0f) return;
            int n = 0;
            while (Time.m_fixedTime + Time.fixedDeltaTime <= Time.m_time)
            {
                if (++n > 100) { Time.m_fixedTime = Time.m_time; break; }
                Time.m_fixedTime += Time.fixedDeltaTime;
                Time.inFixedUpdate = true;
                try { Engine.RunUpdates("FixedUpdate"); }
                finally { Time.inFixedUpdate = false; }
            }
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 60f - 0.0001f);
            Frames(n);
        }

        // --- input ---
        public static void KeyPress(KeyCode k) { Input.Press(k); }
        public static void KeyHold(KeyCode k) { Input.Hold(k); }
        public static void KeyRelease(KeyCode k) { Input.Release(k); }

        public static GameObject PointedAt { get; set; }

        // --- contacts reported by the host ---
        internal static Collider ColliderOf(GameObject go)
        {
            if (go == null) return null;
            Collider c = go.GetComponent<Collider>();
            return c != null ? c : go.GetComponentInChildren<Collider>(true);
        }

        /// <summary>
        /// Only the enter message is sent and no Rigidbody is needed, whereas Unity reports
        /// collisions only when a Rigidbody is involved and also sends stay and exit messages.
        /// </summary>
        public static void Collide(GameObject a, GameObject b) { Contact("OnCollisionEnter", a, b); }

        // The engine reports no contact of an inactive object or of one whose colliders are all disabled.
        static bool Touchable(GameObject go)
        {
            if (go == null || go.isAsset || !go.activeInHierarchy) return false;
            foreach (Collider c in go.GetComponentsInChildren<Collider>()) if (c.enabled) return true;
            return false;
        }

        static void Contact(string message, GameObject a, GameObject b)
        {
            if (!Touchable(a) || !Touchable(b)) return;
            // The contact point is always a's position and the normal (set in MakeCollision) runs
            // between the two positions, unlike Unity, which takes both from the colliders'
            // surfaces.
            Vector3 point = a.transform.position;
            Collision toA = MakeCollision(a, b, point), toB = MakeCollision(b, a, point);
            Deliver(a, message, toA);
            Deliver(b, message, toB);
        }

        static Collision MakeCollision(GameObject self, GameObject other, Vector3 point)
        {
            Collision c = new Collision();
            c.m_other = other;
            c.m_collider = ColliderOf(other);
            Vector3 n = self.transform.position - other.transform.position;
            ContactPoint cp = new ContactPoint();
            cp.point = point;
            cp.normal = n.sqrMagnitude > 0f ? n.normalized : Vector3.up;
            c.m_contacts = new ContactPoint[] { cp };
            Rigidbody ra = self.GetComponent<Rigidbody>(), rb = other.GetComponent<Rigidbody>();
            c.m_relativeVelocity = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero);
            return c;
        }

        public static void TriggerEnter(GameObject trigger, GameObject other) { Trigger("OnTriggerEnter", trigger, other); }
        public static void TriggerExit(GameObject trigger, GameObject other) { Trigger("OnTriggerExit", trigger, other); }

        static void Trigger(string message, GameObject trigger, GameObject other)
        {
            // Neither collider has to be a trigger and no Rigidbody is needed, unlike Unity, which
            // sends trigger messages only when one collider is a trigger and a Rigidbody is
            // involved.
            if (!Touchable(trigger) || !Touchable(other)) return;
            Collider ct = ColliderOf(trigger), co = ColliderOf(other);
            Deliver(trigger, message, co);
            Deliver(other, message, ct);
        }

        // To every component of an active object (disabled behaviours too, as the engine does).
        static void Deliver(GameObject go, string message, object arg)
        {
            if (go == null || go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
                if (!c.destroyed && c.awoken) Engine.Call(c, message, arg, true);
        }

        // --- state ---
        internal static bool quitRequested;
        public static bool QuitRequested { get { return quitRequested; } }

        internal static readonly List<Exception> exceptions = new List<Exception>();
        public static IReadOnlyList<Exception> Exceptions { get { return exceptions; } }   // logged by Debug.LogException since Reset

        public static IEnumerable<GameObject> LiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed) list.Add(go);
            return list;
        }

        public static void Reset()
        {
            Engine.Clear();
            Scheduler.Clear();
            SceneManager.Reset();
            Resources.Reset();
            Input.Reset();
            Time.Reset();
            Application.Reset();
            Physics.gravity = Physics.defaultGravity;
            PointedAt = null;
            quitRequested = false;
            exceptions.Clear();
            ResetPlugins();
            ResetUI();
            ResetState();
        }
    }
}
