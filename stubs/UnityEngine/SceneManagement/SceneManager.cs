// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): scenes are Resources/Scenes/<name>.prefab, loaded at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene : IEquatable<Scene>
    {
        internal string m_Name;
        internal int m_Handle;

        public string name { get { return m_Name ?? ""; } }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public bool Equals(Scene other) { return m_Handle == other.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && Equals(s); }
        public override int GetHashCode() { return m_Handle; }
        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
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

        public static Scene GetActiveScene() { return s_Active; }

        // A root kept across loads is in Unity's DontDestroyOnLoad scene; any other in the loaded scene of its name.
        internal static Scene SceneOf(GameObject root)
        {
            if (root.m_DontDestroyOnLoad) return new Scene { m_Name = "DontDestroyOnLoad", m_Handle = -1 };
            foreach (Scene s in s_Loaded) if (s.m_Name == root.m_SceneName) return s;
            return s_Active;
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            go.m_DontDestroyOnLoad = false;
            go.m_SceneName = scene.m_Name;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Request(sceneName, mode); }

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
