// Stand-in for UnityEngine.Resources (Unity engine): plain prefab files, text assets, and blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".json", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt" };
        static Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string s_Root;

        internal static void Reset()
        {
            s_Cache = new Dictionary<string, Object>();
            s_Root = null;
        }

        // Resources folder: next to the running program, else ./Resources.
        internal static string RootFolder
        {
            get
            {
                if (s_Root != null) return s_Root;
                string a = Path.Combine(AppContext.BaseDirectory, "Resources");
                s_Root = Directory.Exists(a) ? a : Path.GetFullPath("Resources");
                return s_Root;
            }
        }

        static string Normalize(string path)
        {
            return (path ?? "").Replace('\\', '/').Trim().Trim('/');
        }

        // Finds Resources/<path><ext>, falling back to a case-insensitive match.
        internal static string FindFile(string path, string[] extensions)
        {
            path = Normalize(path);
            if (path.Length == 0) return null;
            foreach (string ext in extensions)
            {
                string f = Path.Combine(RootFolder, path + ext);
                if (File.Exists(f)) return f;
            }
            string dir = RootFolder;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string next = null;
                foreach (string d in Directory.GetDirectories(dir))
                    if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
                if (next == null) return null;
                dir = next;
            }
            if (!Directory.Exists(dir)) return null;
            string last = parts[parts.Length - 1];
            foreach (string ext in extensions)
                foreach (string f in Directory.GetFiles(dir))
                    if (string.Equals(Path.GetFileName(f), last + ext, StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }

        internal static GameObject LoadPrefab(string path)
        {
            string file = FindFile(path, new[] { ".prefab" });
            if (file == null) return null;
            string key = "prefab:" + Path.GetFullPath(file);
            Object cached;
            if (s_Cache.TryGetValue(key, out cached)) return (GameObject)cached;
            GameObject go = PrefabLoader.Load(file, Path.GetFileNameWithoutExtension(file), o => s_Cache[key] = o);
            return go;
        }

        static TextAsset LoadText(string path)
        {
            string file = FindFile(path, s_TextExtensions);
            if (file == null) return null;
            string key = "text:" + Path.GetFullPath(file);
            Object cached;
            if (s_Cache.TryGetValue(key, out cached)) return (TextAsset)cached;
            TextAsset ta = new TextAsset { name = Path.GetFileNameWithoutExtension(file) };
            if (file.EndsWith(".bytes", StringComparison.OrdinalIgnoreCase)) { ta.m_Bytes = File.ReadAllBytes(file); ta.m_Text = null; }
            else ta.m_Text = File.ReadAllText(file);
            s_Cache[key] = ta;
            return ta;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            bool wantsGo = type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type);
            if (wantsGo)
            {
                GameObject prefab = LoadPrefab(path);
                if (prefab != null)
                {
                    if (type == typeof(GameObject) || type == typeof(Object)) return prefab;
                    Component c = prefab.GetComponent(type);
                    if (c != null) return c;
                }
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                TextAsset ta = LoadText(path);
                if (ta != null) return ta;
            }
            if (type == typeof(Object))
            {
                // Missing art asked for without a type: an empty marker file Resources/<path>.<ext> names its type, as
                // Unity's asset file would (.mat, .png, .controller, .physicsMaterial2D, .wav).
                foreach (var marker in s_AssetExtensions)
                    if (FindFile(path, new[] { marker.Key }) != null) return Placeholder(path, marker.Value);
            }
            return Placeholder(path, type);
        }

        static readonly Dictionary<string, Type> s_AssetExtensions = new Dictionary<string, Type>
        {
            { ".mat", typeof(Material) }, { ".png", typeof(Texture2D) }, { ".controller", typeof(RuntimeAnimatorController) },
            { ".physicsMaterial2D", typeof(PhysicsMaterial2D) }, { ".wav", typeof(AudioClip) },
        };

        // Missing art: a blank object of the asked type, the same one for each (path, type).
        static Object Placeholder(string path, Type type)
        {
            string key = "placeholder:" + type.FullName + ":" + Normalize(path);
            Object cached;
            if (s_Cache.TryGetValue(key, out cached)) return cached;
            string name = Normalize(path);
            int slash = name.LastIndexOf('/');
            if (slash >= 0) name = name.Substring(slash + 1);
            Object o;
            if (type == typeof(Object) || type == typeof(GameObject)) o = new GameObject(name, true);
            else if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                GameObject go = new GameObject(name, true);
                o = go.AddComponent(type);
            }
            else if (type == typeof(Sprite)) o = Sprite.Create(null, new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(100, 100);
            else if (type == typeof(Material)) o = new Material(Shader.Find("Sprites/Default"));
            else if (type == typeof(Shader)) o = Shader.Find(name);
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                if (type.IsAbstract) return null;
                o = ScriptableObject.CreateInstance(type);
            }
            else if (type.IsAbstract) return null;
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (Exception) { return null; }
            }
            o.name = name;
            s_Cache[key] = o;
            return o;
        }
    }
}
