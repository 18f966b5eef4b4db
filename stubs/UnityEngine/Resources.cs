// Stand-in for UnityEngine.Resources (Unity engine): plain prefab files, text assets, and blank placeholders for missing art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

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

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            List<Object> result = new List<Object>();
            string norm = Normalize(path);
            string dir = norm.Length == 0 ? RootFolder : Path.Combine(RootFolder, norm);
            List<string> files = new List<string>();
            if (Directory.Exists(dir)) files.AddRange(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
            else
            {
                string f = FindFile(norm, new[] { ".prefab" }) ?? FindFile(norm, s_TextExtensions);
                if (f != null) files.Add(f);
            }
            files.Sort(StringComparer.Ordinal);
            foreach (string f in files)
            {
                string rel = Path.GetRelativePath(RootFolder, f).Replace('\\', '/');
                string ext = Path.GetExtension(rel);
                string assetPath = rel.Substring(0, rel.Length - ext.Length);
                Object o = null;
                if (ext.Equals(".prefab", StringComparison.OrdinalIgnoreCase))
                {
                    if (type == typeof(Object) || type == typeof(GameObject)) o = LoadPrefab(assetPath);
                    else if (typeof(Component).IsAssignableFrom(type)) { GameObject p = LoadPrefab(assetPath); o = p != null ? p.GetComponent(type) : null; }
                }
                else if (Array.IndexOf(s_TextExtensions, ext.ToLowerInvariant()) >= 0 && (type == typeof(Object) || type == typeof(TextAsset)))
                    o = LoadText(assetPath);
                if (o != null) result.Add(o);
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Complete();
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static void UnloadAsset(Object assetToUnload) { }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.FindObjectsOfTypeAll<T>(); }
        public static T GetBuiltinResource<T>(string path) where T : Object { return Load<T>(path); }
    }
}
