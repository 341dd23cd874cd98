// Stand-in for the Unity engine's physics (Physics, Ray, RaycastHit, Rigidbody, Colliders, Collision, PhysicMaterial, LayerMask): state only, no simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public struct Ray
    {
        Vector3 m_origin, m_direction;
        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }
        public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
        public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
    }

    public struct RaycastHit
    {
        internal Collider m_collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider { get { return m_collider; } }
        public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
    }

    public struct LayerMask
    {
        int m_mask;
        public static implicit operator int(LayerMask mask) { return mask.m_mask; }

        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "GroundFixed";
        }

        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public PhysicMaterial sharedMaterial;
        /// <summary>
        /// Reading material here returns the shared PhysicMaterial itself, unlike the engine, which
        /// gives this collider its own copy when the material is shared.
        /// </summary>
        public PhysicMaterial material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        [NonSerialized] bool sleeping;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            // The velocity changes at once, and constraints are ignored. The engine applies forces
            // during the next physics step and respects frozen axes.
            velocity += Change(force, mode);
            sleeping = false;
        }

        Vector3 Change(Vector3 f, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f;
            switch (mode)
            {
                case ForceMode.Impulse: return f / m;
                case ForceMode.VelocityChange: return f;
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                default: return f / m * Time.fixedDeltaTime;
            }
        }

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) { AddExplosionForce(explosionForce, explosionPosition, explosionRadius, upwardsModifier, ForceMode.Force); }

        // Force falls off linearly with distance; nothing beyond the radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            Vector3 from = explosionPosition - Vector3.up * upwardsModifier;
            Vector3 dir = transform.position - from;
            float dist = dir.magnitude;
            if (explosionRadius > 0f && dist > explosionRadius) return;
            float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
            Vector3 n = dist > 0f ? dir / dist : Vector3.up;
            AddForce(n * explosionForce * scale, mode);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        internal GameObject m_other;
        internal Collider m_collider;
        internal ContactPoint[] m_contacts;
        internal Vector3 m_relativeVelocity;
        public GameObject gameObject { get { return m_other; } }
        public ContactPoint[] contacts { get { return m_contacts; } }
    }

    public static class Physics
    {
        internal static readonly Vector3 defaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;

        // Enabled colliders on active objects whose position lies within the radius.
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Component c in Engine.components.ToArray())
            {
                Collider col = c as Collider;
                if (col == null || !col.enabled || !col.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << col.gameObject.layer)) == 0) continue;
                // Only the collider's transform position is tested against the radius, so its size
                // and centre are ignored, unlike the engine, which tests the collider's shape.
                if (Vector3.Distance(col.transform.position, position) <= radius) list.Add(col);
            }
            return list.ToArray();
        }

        // A ray hits what the player points at (StandIn.PointedAt), whatever its direction, distance or layer mask.
        static bool Hit(Vector3 origin, Vector3 direction, int layerMask, out RaycastHit hit)
        {
            hit = new RaycastHit();
            GameObject go = StandIn.PointedAt;
            if (go == null || !go.activeInHierarchy) return false;
            Collider col = StandIn.ColliderOf(go);
            if (col == null || !col.enabled) return false;
            hit.m_collider = col;
            // The hit point is the object's position and the distance is measured to it. The
            // engine reports the point where the ray meets the collider surface.
            hit.point = col.transform.position;
            hit.distance = Vector3.Distance(origin, hit.point);
            Vector3 d = direction.normalized;
            // The normal here is the reversed ray direction, not the surface normal the engine
            // reports.
            hit.normal = d.sqrMagnitude > 0f ? -d : Vector3.up;
            return true;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Hit(ray.origin, ray.direction, DefaultRaycastLayers, out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Hit(ray.origin, ray.direction, layerMask, out hitInfo); }
    }
}
