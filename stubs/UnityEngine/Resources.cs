// Stand-in for the Unity engine (UnityEngine.Resources, TextAsset): assets read from the Resources folder, prefabs from host builders.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        [NonSerialized] string m_text = "";
        public TextAsset() { }
        public TextAsset(string text) { m_text = text ?? ""; }
        public string text { get { return m_text; } }
        public override string ToString() { return m_text; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path.Trim('/');
            GameObject prefab = Prefab(key);
            if (prefab != null)
            {
                if (systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return prefab;
                if (typeof(Component).IsAssignableFrom(systemTypeInstance)) return prefab.GetComponent(systemTypeInstance);
            }
            string dir = ResolveDir(Path.GetDirectoryName(key));
            if (dir == null) return null;
            string stem = Path.GetFileName(key);
            foreach (string file in Files(dir))
                if (string.Equals(Path.GetFileNameWithoutExtension(file), stem, StringComparison.OrdinalIgnoreCase))
                {
                    Object o = Asset(file, systemTypeInstance);
                    if (o != null) return o;
                }
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> list = new List<Object>();
            string dir = ResolveDir(path.Trim('/'));
            if (dir == null)
            {
                Object one = Load(path, systemTypeInstance);
                if (one != null) list.Add(one);
                return list.ToArray();
            }
            // Only files on disk are listed here, and Asset gives null when asked for GameObject.
            // So prefabs made by the registered builders never come back from a folder load,
            // unlike prefabs in an engine Resources folder.
            List<string> files = new List<string>(Files(dir));
            files.Sort((a, b) => string.CompareOrdinal(Path.GetFileNameWithoutExtension(a), Path.GetFileNameWithoutExtension(b)));
            foreach (string file in files)
            {
                Object o = Asset(file, systemTypeInstance);
                if (o != null) list.Add(o);
            }
            return list.ToArray();
        }

        static GameObject Prefab(string key)
        {
            GameObject go;
            if (prefabs.TryGetValue(key, out go) && go != null) return go;
            Func<GameObject> build;
            if (!prefabBuilders.TryGetValue(key, out build)) return null;
            Engine.assetDepth++;
            try { go = build(); }
            finally { Engine.assetDepth--; }
            prefabs[key] = go;
            return go;
        }

        static IEnumerable<string> Files(string dir)
        {
            foreach (string f in Directory.GetFiles(dir))
                if (!f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) yield return f;
        }

        // Finds the folder under the resources root, ignoring case in every segment.
        static string ResolveDir(string rel)
        {
            string dir = StandIn.ResourcesPath;
            if (dir == null || !Directory.Exists(dir)) return null;
            if (string.IsNullOrEmpty(rel)) return dir;
            foreach (string part in rel.Replace('\\', '/').Split('/'))
            {
                if (part.Length == 0) continue;
                string found = null;
                foreach (string d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase)) { found = d; break; }
                if (found == null) return null;
                dir = found;
            }
            return dir;
        }

        static Type Natural(string ext)
        {
            switch (ext)
            {
                case ".xml": case ".txt": case ".json": case ".csv": case ".bytes": return typeof(TextAsset);
                case ".wav": case ".mp3": case ".ogg": case ".aif": case ".aiff": return typeof(AudioClip);
                case ".png": case ".jpg": case ".jpeg": case ".tga": case ".psd": case ".bmp": return typeof(Texture2D);
                case ".mat": return typeof(Material);
                case ".ttf": case ".otf": return typeof(Font);
                default: return typeof(Object);
            }
        }

        // One instance per file and type: a TextAsset for text, else a blank object of the asked type.
        static Object Asset(string file, Type asked)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type natural = Natural(ext);
            Type make;
            if (natural == typeof(TextAsset)) { if (!asked.IsAssignableFrom(natural)) return null; make = natural; }
            else if (asked == typeof(Object)) make = natural;
            else if (typeof(Object).IsAssignableFrom(asked) && !asked.IsAbstract && !typeof(Component).IsAssignableFrom(asked) && asked != typeof(GameObject)) make = asked;
            else return null;
            string key = file + "|" + make.FullName;
            Object o;
            if (cache.TryGetValue(key, out o) && o != null) return o;
            if (make == typeof(TextAsset)) o = new TextAsset(File.ReadAllText(file));
            else o = (Object)Activator.CreateInstance(make, true);
            o.name = Path.GetFileNameWithoutExtension(file);
            cache[key] = o;
            return o;
        }

        internal static void Reset()
        {
            prefabBuilders.Clear();
            prefabs.Clear();
            cache.Clear();
        }
    }
}
