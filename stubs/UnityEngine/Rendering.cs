// Stand-in for the Unity engine (UnityEngine.Camera, Light, Renderer family, TextMesh, Material, Shader, Texture, Sprite, Font, Mesh): state only, no rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                        return c;
                }
                return null;
            }
        }

        /// <summary>
        /// The viewport position is ignored: the ray always starts at the camera and points along
        /// its forward axis. The engine instead casts the ray through the given viewport point.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
    public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

    public class Light : Behaviour
    {
        public LightType type = LightType.Point;
        public float intensity = 1f;
        public float range = 10f;
        public LightShadows shadows = LightShadows.None;
    }

    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material[] m_Materials = new Material[0];
        // Materials this renderer made for itself by reading .material(s).
        [NonSerialized] List<Material> m_Owned;
        public int sortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// These bounds are centred on the transform position and sized by the local scale. The
        /// engine gives the world-space box around the rendered mesh.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] mats = (Material[])(m_Materials.Length > 0 ? m_Materials.Clone() : new Material[1]);
                mats[0] = value;
                m_Materials = mats;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // First read makes a copy "<name> (Instance)" that this renderer keeps.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                if (m_Materials[0] == null || !Owns(m_Materials[0]))
                {
                    Material[] mats = (Material[])m_Materials.Clone();
                    mats[0] = Instance(mats[0]);
                    m_Materials = mats;
                }
                return m_Materials[0];
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Material[] mats = (Material[])m_Materials.Clone();
                bool changed = false;
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i] == null || !Owns(mats[i]))
                    {
                        mats[i] = Instance(mats[i]);
                        changed = true;
                    }
                }
                if (changed) m_Materials = mats;
                return (Material[])m_Materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        bool Owns(Material m)
        {
            return m_Owned != null && m_Owned.Contains(m);
        }

        Material Instance(Material source)
        {
            Material copy = source == null ? new Material() : new Material(source);
            copy.name = (source == null ? "Default-Material" : source.name) + " (Instance)";
            if (m_Owned == null) m_Owned = new List<Material>();
            m_Owned.Add(copy);
            return copy;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[] { Vector3.zero, new Vector3(0f, 0f, 1f) };
        public float startWidth = 1f;
        public float endWidth = 1f;
        public Color startColor = Color.white;
        public Color endColor = Color.white;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] p = new Vector3[Math.Max(0, value)];
                Array.Copy(m_Positions, p, Math.Min(p.Length, m_Positions.Length));
                m_Positions = p;
            }
        }

        // Like the engine, an index outside positionCount is ignored.
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length) return;
            Vector3[] p = (Vector3[])m_Positions.Clone();
            p[index] = position;
            m_Positions = p;
        }

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Material : Object
    {
        public Shader shader;
        [NonSerialized] Dictionary<string, Color> colors = new Dictionary<string, Color>();
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            colors = new Dictionary<string, Color>(source.colors);
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

        // An unset colour reads white (the usual shader default).
        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
    }

    public class Shader : Object
    {
        static Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        public Shader() { }

        public static Shader Find(string name)
        {
            Shader s;
            // An unknown name here makes and caches a new Shader with that name, so Find never
            // returns null. The engine returns null for a shader it cannot find.
            if (!found.TryGetValue(name, out s))
            {
                s = new Shader();
                s.name = name;
                found[name] = s;
            }
            return s;
        }

        internal static void ResetFound() { found.Clear(); }
    }

    public class Texture : Object
    {
        public int width;
        public int height;

        public Texture() { }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }

        /// <summary>
        /// Only the size is stored and no pixel data is allocated, unlike the engine's texture.
        /// </summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;

        public Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            s.pivot = pivot;
            if (texture != null) s.name = texture.name;
            return s;
        }
    }

    public class Font : Object
    {
        public Font() { }
    }

    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];

        public Mesh() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }
}
