// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): scenes are Resources/Scenes/<name>.prefab, loaded at the end of the frame.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }
    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal string m_Name;
        internal int m_Handle;

        public string name { get { return m_Name ?? ""; } }
        public string path { get { return m_Name == null ? "" : "Assets/Resources/Scenes/" + m_Name + ".unity"; } }
        public int handle { get { return m_Handle; } }
        public int buildIndex { get { return m_Name == null ? -1 : SceneManager.BuildIndexOf(m_Name); } }
        public bool isLoaded { get { return m_Name != null && SceneManager.IsLoaded(m_Name); } }
        public bool isDirty { get { return false; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public bool IsValid() { return m_Name != null; }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> list = new List<GameObject>();
            GetRootGameObjects(list);
            return list.ToArray();
        }

        public void GetRootGameObjects(List<GameObject> rootGameObjects)
        {
            rootGameObjects.Clear();
            if (m_Name == null) return;
            foreach (GameObject go in Engine.Roots)
                if (!go.m_Destroyed && SceneManager.SceneNameOf(go) == m_Name) rootGameObjects.Add(go);
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
        internal const string DontDestroyOnLoadScene = "DontDestroyOnLoad";

        static readonly List<Scene> s_Loaded = new List<Scene>();
        static Scene s_Active;
        static int s_NextHandle = 1;
        static readonly List<KeyValuePair<string, LoadSceneMode>> s_Pending = new List<KeyValuePair<string, LoadSceneMode>>();
        static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static void Reset()
        {
            s_Loaded.Clear();
            s_Active = new Scene();
            s_Pending.Clear();
            s_PendingOps.Clear();
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }

        internal static string ActiveSceneName { get { return s_Active.m_Name; } }

        internal static string SceneNameOf(GameObject root)
        {
            if (root.m_DontDestroyOnLoad) return DontDestroyOnLoadScene;
            return root.m_SceneName;
        }

        internal static Scene SceneFor(GameObject go)
        {
            if (go == null || go.m_IsAsset) return new Scene();
            string n = SceneNameOf(go.m_Transform.root.m_GameObject);
            foreach (Scene s in s_Loaded) if (s.m_Name == n) return s;
            if (n == DontDestroyOnLoadScene) return new Scene { m_Name = n, m_Handle = -1 };
            return s_Active;
        }

        internal static bool IsLoaded(string name)
        {
            foreach (Scene s in s_Loaded) if (s.m_Name == name) return true;
            return false;
        }

        // Build indices: "Main" first, then the scene files in name order.
        static List<string> BuildList()
        {
            List<string> names = new List<string>();
            string dir = Path.Combine(Resources.RootFolder, "Scenes");
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, "*.prefab")) names.Add(Path.GetFileNameWithoutExtension(f));
            names.Sort(StringComparer.Ordinal);
            names.Remove("Main");
            names.Insert(0, "Main");
            return names;
        }

        internal static int BuildIndexOf(string name) { return BuildList().IndexOf(name); }

        public static int sceneCount { get { return s_Loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return BuildList().Count; } }

        public static Scene GetActiveScene() { return s_Active; }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.IsValid() || !IsLoaded(scene.name)) return false;
            Scene old = s_Active;
            s_Active = scene;
            if (old != scene && activeSceneChanged != null) activeSceneChanged(old, scene);
            return true;
        }
        public static Scene GetSceneAt(int index) { return s_Loaded[index]; }
        public static Scene GetSceneByName(string name)
        {
            foreach (Scene s in s_Loaded) if (s.m_Name == name) return s;
            return new Scene();
        }
        public static Scene GetSceneByPath(string scenePath) { return GetSceneByName(Path.GetFileNameWithoutExtension(scenePath)); }
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            List<string> list = BuildList();
            return buildIndex >= 0 && buildIndex < list.Count ? GetSceneByName(list[buildIndex]) : new Scene();
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Request(sceneName, mode); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            List<string> list = BuildList();
            if (sceneBuildIndex < 0 || sceneBuildIndex >= list.Count) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded"); return; }
            Request(list[sceneBuildIndex], mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            AsyncOperation op = new AsyncOperation();
            Request(sceneName, mode);
            s_PendingOps.Add(op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            List<string> list = BuildList();
            return LoadSceneAsync(sceneBuildIndex >= 0 && sceneBuildIndex < list.Count ? list[sceneBuildIndex] : "#" + sceneBuildIndex, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene s = GetSceneByName(sceneName);
            Unload(s);
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }
        [Obsolete] public static bool UnloadScene(string sceneName) { UnloadSceneAsync(sceneName); return true; }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            if (go == null || go.m_Transform.m_Parent != null || !scene.IsValid()) return;
            go.m_DontDestroyOnLoad = scene.name == DontDestroyOnLoadScene;
            go.m_SceneName = scene.name;
        }

        public static Scene CreateScene(string sceneName)
        {
            Scene s = new Scene { m_Name = sceneName, m_Handle = s_NextHandle++ };
            s_Loaded.Add(s);
            return s;
        }

        static void Request(string name, LoadSceneMode mode)
        {
            // Like Unity, the load happens at the end of the (next) frame.
            s_Pending.Add(new KeyValuePair<string, LoadSceneMode>(name, mode));
        }

        // End of frame: the requested scene loads.
        internal static void ProcessPending()
        {
            while (s_Pending.Count > 0)
            {
                KeyValuePair<string, LoadSceneMode> req = s_Pending[0];
                s_Pending.RemoveAt(0);
                LoadNow(req.Key, req.Value, true);
            }
            if (s_PendingOps.Count > 0)
            {
                AsyncOperation[] ops = s_PendingOps.ToArray();
                s_PendingOps.Clear();
                foreach (AsyncOperation op in ops) op.Complete();
            }
        }

        static void Unload(Scene s)
        {
            if (!s.IsValid()) return;
            foreach (GameObject root in s.GetRootGameObjects()) Engine.DestroyGameObject(root);
            s_Loaded.RemoveAll(x => x.m_Name == s.m_Name);
            if (sceneUnloaded != null) sceneUnloaded(s);
        }

        // A scene file's top line is a container (its children are the scene roots) when it is the only
        // top-level line, carries no components and is named after the scene (or when the file has several
        // top-level lines: the loader then wraps them in such a container). Otherwise that single top-level
        // object (e.g. `Main: Main`) is itself the scene root.
        static bool IsContainer(GameObject template, string sceneName)
        {
            return template.m_Components.Count == 1 && template.m_ActiveSelf
                && string.Equals(template.name, sceneName, StringComparison.OrdinalIgnoreCase);
        }

        internal static void LoadNow(string name, LoadSceneMode mode, bool logMissing)
        {
            Scene old = s_Active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject root in Engine.Roots.ToArray())
                    if (!root.m_Destroyed && !root.m_DontDestroyOnLoad) Engine.DestroyGameObject(root);
                Scene[] loaded = s_Loaded.ToArray();
                s_Loaded.Clear();
                if (sceneUnloaded != null)
                    foreach (Scene s in loaded) sceneUnloaded(s);
            }
            Scene scene = new Scene { m_Name = name, m_Handle = s_NextHandle++ };
            s_Loaded.Add(scene);
            if (mode == LoadSceneMode.Single) s_Active = scene;

            GameObject template = Resources.LoadPrefab("Scenes/" + name);
            if (template == null)
            {
                if (logMissing) Debug.LogWarning("Scene '" + name + "': Resources/Scenes/" + name + ".prefab not found, loading an empty scene.");
            }
            else
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                GameObject container = Engine.CloneTree(template, map);
                FieldCopierAccess.CopyAll(map);
                List<GameObject> roots = new List<GameObject>();
                if (IsContainer(template, name))
                {
                    foreach (Transform child in container.m_Transform.m_Children.ToArray())
                    {
                        child.m_Parent = null;
                        roots.Add(child.m_GameObject);
                    }
                    container.m_Transform.m_Children.Clear();
                    container.m_Destroyed = true;
                }
                else roots.Add(container);
                foreach (GameObject r in roots)
                {
                    foreach (GameObject g in Engine.Subtree(r)) g.m_IsAsset = false;
                    r.m_SceneName = name;
                    Engine.AddRoot(r);
                }
                foreach (GameObject r in roots)
                    foreach (GameObject g in Engine.SubtreeList(r))
                        foreach (Component c in g.m_Components.ToArray()) Engine.Register(c);
                foreach (GameObject r in roots) Engine.RefreshActivation(r);
            }
            Time.s_LevelLoadTime = Time.s_Time;
            if (mode == LoadSceneMode.Single && old != scene && activeSceneChanged != null) activeSceneChanged(old, scene);
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }
    }

    // Lets the scene loader reuse Instantiate's field copy.
    internal static class FieldCopierAccess
    {
        internal static void CopyAll(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
            {
                if (!(kv.Key is Component src) || src is Transform) continue;
                try { FieldCopier.Copy(src, (Component)kv.Value, map); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
