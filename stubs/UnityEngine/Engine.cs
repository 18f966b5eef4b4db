// Stand-in for Unity's native object registry and script life cycle (internal to the UnityEngine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        const BindingFlags DeclaredInstance = AnyInstance | BindingFlags.DeclaredOnly;

        internal static readonly Assembly StubsAssembly = typeof(Engine).Assembly;

        static List<GameObject> s_Roots = new List<GameObject>();
        static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static List<DestroyEntry> s_DestroyQueue = new List<DestroyEntry>();
        static List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static double s_FixedAccumulator;

        internal static int CurrentFrame;
        internal static bool InFrame;
        internal static bool EndOfFrameDone;

        struct DestroyEntry
        {
            public Object Target;
            public double Due;
        }

        sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public double Due;
            public float Rate;
            public bool Cancelled;
        }

        // ---- reset ------------------------------------------------------------------------------
        internal static void Reset()
        {
            foreach (GameObject root in s_Roots)
                foreach (GameObject go in Subtree(root))
                {
                    go.m_Destroyed = true;
                    foreach (Component c in go.m_Components) c.m_Destroyed = true;
                }
            s_Roots = new List<GameObject>();
            s_Behaviours = new List<MonoBehaviour>();
            s_StartQueue = new List<MonoBehaviour>();
            s_DestroyQueue = new List<DestroyEntry>();
            s_Invokes = new List<InvokeEntry>();
            s_FixedAccumulator = 0;
            CurrentFrame = 0;
            InFrame = false;
            EndOfFrameDone = false;
            Coroutines.Reset();
        }

        // ---- roots ------------------------------------------------------------------------------
        internal static void RegisterNewRoot(GameObject go)
        {
            go.m_SceneName = SceneManagement.SceneManager.ActiveSceneName;
            s_Roots.Add(go);
        }

        internal static void AddRoot(GameObject go)
        {
            if (!s_Roots.Contains(go)) s_Roots.Add(go);
            if (go.m_SceneName == null) go.m_SceneName = SceneManagement.SceneManager.ActiveSceneName;
        }

        internal static void RemoveRoot(GameObject go) { s_Roots.Remove(go); }
        internal static List<GameObject> Roots { get { return s_Roots; } }

        // Pre-order walk of a hierarchy (reads the live child lists; copy if you change the hierarchy).
        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            Stack<Transform> stack = new Stack<Transform>();
            stack.Push(root.m_Transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.m_GameObject;
                for (int i = t.m_Children.Count - 1; i >= 0; i--) stack.Push(t.m_Children[i]);
            }
        }

        internal static List<GameObject> SubtreeList(GameObject root) { return new List<GameObject>(Subtree(root)); }

        internal static IEnumerable<GameObject> AllLiveGameObjects()
        {
            foreach (GameObject root in s_Roots.ToArray())
            {
                if (root.m_Destroyed) continue;
                foreach (GameObject go in SubtreeList(root))
                    if (!go.m_Destroyed) yield return go;
            }
        }

        internal static IEnumerable<Object> EnumerateLiveObjects(Type type, bool includeInactive)
        {
            bool wantGo = type == typeof(GameObject) || type == typeof(Object);
            foreach (GameObject go in AllLiveGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (wantGo && type == typeof(GameObject)) { yield return go; continue; }
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // First live object (pre-order, roots in order) matching the predicate; no allocation per object.
        internal static GameObject FirstLive(Func<GameObject, bool> match)
        {
            for (int i = 0; i < s_Roots.Count; i++)
            {
                GameObject r = FirstIn(s_Roots[i].m_Transform, match);
                if (r != null) return r;
            }
            return null;
        }

        static GameObject FirstIn(Transform t, Func<GameObject, bool> match)
        {
            GameObject go = t.m_GameObject;
            if (go.m_Destroyed) return null;
            if (match(go)) return go;
            List<Transform> children = t.m_Children;
            for (int i = 0; i < children.Count; i++)
            {
                GameObject r = FirstIn(children[i], match);
                if (r != null) return r;
            }
            return null;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (name == null) return null;
            bool fromRoot = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            if (parts.Length == 1 && !fromRoot)
                return FirstLive(go => go.name == name && go.activeInHierarchy);
            string last = parts[parts.Length - 1];
            return FirstLive(go =>
            {
                if (go.name != last || !go.activeInHierarchy) return false;
                Transform t = go.m_Transform;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.name != parts[i]) return false;
                }
                return !fromRoot || t.m_Parent == null;
            });
        }

        // ---- components -------------------------------------------------------------------------
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || go.m_Destroyed) { Debug.LogError("AddComponent on a destroyed object"); return null; }
            if (type == null || !typeof(Component).IsAssignableFrom(type))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) return ConvertToRectTransform(go);
            if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("Cannot add component of abstract type " + type.Name);
                return null;
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                Component existing = go.GetComponent(type);
                if (existing != null) return null;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                {
                    if (req == null) continue;
                    if (req == typeof(RectTransform)) { ConvertToRectTransform(go); continue; }
                    if (req == typeof(Transform) || req.IsAbstract) continue;
                    if (go.GetComponent(req) == null) AddComponent(go, req);
                }

            Component c = CreateComponent(type, go);
            if (c == null) return null;
            if (!go.m_IsAsset)
            {
                Register(c);
                if (c is MonoBehaviour mb) mb.RefreshState();
            }
            return c;
        }

        // Like Unity, the component is bound to its object before its constructor (and field initializers) run,
        // so a script constructor may already use gameObject / transform.
        internal static Component CreateComponent(Type type, GameObject go)
        {
            ConstructorInfo ctor = type.GetConstructor(AnyInstance, null, Type.EmptyTypes, null);
            if (ctor == null) { Debug.LogError("Component " + type.Name + " has no parameterless constructor"); return null; }
            Component c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            try { ctor.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e)
            {
                Debug.LogException(e);
                go.m_Components.Remove(c);
                return null;
            }
            return c;
        }

        internal static RectTransform ConvertToRectTransform(GameObject go)
        {
            if (go.m_Transform is RectTransform existing) return existing;
            Transform old = go.m_Transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[i] = rt;
            }
            foreach (Transform child in old.m_Children)
            {
                child.m_Parent = rt;
                rt.m_Children.Add(child);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            go.m_Components[0] = rt;
            go.m_Transform = rt;
            return rt;
        }

        // A component joins the live world (its object is not a prefab asset).
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb && !mb.m_Registered)
            {
                mb.m_Registered = true;
                s_Behaviours.Add(mb);
                object _ = mb.Callbacks;
            }
            try { c.OnEngineAttach(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void QueueStart(MonoBehaviour mb) { s_StartQueue.Add(mb); }

        // Runs Awake / OnEnable / OnDisable for a hierarchy whose activation may have changed.
        internal static void RefreshActivation(GameObject root)
        {
            foreach (GameObject go in SubtreeList(root))
            {
                if (go.m_Destroyed || go.m_IsAsset) continue;
                foreach (Component c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed) mb.RefreshState();
            }
        }

        // ---- script callbacks -------------------------------------------------------------------
        internal sealed class ScriptCallbacks
        {
            static readonly Dictionary<Type, ScriptCallbacks> s_Cache = new Dictionary<Type, ScriptCallbacks>();

            public MethodInfo Awake, Start, Update, FixedUpdate, LateUpdate, OnEnable, OnDisable, OnDestroy, OnApplicationQuit;

            internal static ScriptCallbacks For(Type type)
            {
                lock (s_Cache)
                {
                    ScriptCallbacks cb;
                    if (s_Cache.TryGetValue(type, out cb)) return cb;
                    cb = new ScriptCallbacks
                    {
                        Awake = Find(type, "Awake"),
                        Start = Find(type, "Start"),
                        Update = Find(type, "Update"),
                        FixedUpdate = Find(type, "FixedUpdate"),
                        LateUpdate = Find(type, "LateUpdate"),
                        OnEnable = Find(type, "OnEnable"),
                        OnDisable = Find(type, "OnDisable"),
                        OnDestroy = Find(type, "OnDestroy"),
                        OnApplicationQuit = Find(type, "OnApplicationQuit"),
                    };
                    s_Cache[type] = cb;
                    return cb;
                }
            }

            static MethodInfo Find(Type type, string name)
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(name, DeclaredInstance, null, Type.EmptyTypes, null);
                    if (m != null && !m.IsAbstract && !m.ContainsGenericParameters) return m;
                }
                return null;
            }

            internal Action MakeAction(object target, MethodInfo m)
            {
                if (m == null) return null;
                if (m.ReturnType == typeof(void))
                {
                    try { return (Action)Delegate.CreateDelegate(typeof(Action), target, m); }
                    catch (Exception) { }
                }
                return () => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        internal static void Call(object target, MethodInfo m)
        {
            if (m == null) return;
            object r;
            try { r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); return; }
            if (r is IEnumerator e2 && target is MonoBehaviour mb && m.Name == "Start") mb.StartCoroutine(e2);
        }

        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // ---- frame phases -----------------------------------------------------------------------
        internal static void BeginFrame()
        {
            CurrentFrame++;
            InFrame = true;
            EndOfFrameDone = false;
            Time.Advance();
        }

        internal static void RunStarts()
        {
            for (int round = 0; round < 16 && s_StartQueue.Count > 0; round++)
            {
                List<MonoBehaviour> queue = s_StartQueue;
                s_StartQueue = new List<MonoBehaviour>();
                foreach (MonoBehaviour mb in queue)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_EnabledState) continue;
                    mb.m_Started = true;
                    Call(mb, mb.Callbacks.Start);
                }
            }
        }

        // Runs FixedUpdate (and the physics hook) as many times as the scaled frame time asks for.
        internal static void RunFixedSteps(Action<float> physicsStep)
        {
            s_FixedAccumulator += Time.s_DeltaTime;
            int steps = 0;
            float fdt = Time.s_FixedDeltaTime;
            while (s_FixedAccumulator >= fdt - 1e-7 && steps < 20)
            {
                s_FixedAccumulator -= fdt;
                steps++;
                Time.s_FixedTime += fdt;
                Time.s_InFixedStep = true;
                try
                {
                    int n = s_Behaviours.Count;
                    for (int i = 0; i < n; i++)
                    {
                        MonoBehaviour mb = s_Behaviours[i];
                        if (mb.m_FixedUpdateDelegate == null || mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState) continue;
                        Safe(mb.m_FixedUpdateDelegate);
                    }
                    if (physicsStep != null) Safe(() => physicsStep(fdt));
                }
                finally { Time.s_InFixedStep = false; }
            }
            if (steps == 20) s_FixedAccumulator = 0;
        }

        internal static void RunUpdates()
        {
            int n = s_Behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (mb.m_UpdateDelegate == null || mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState) continue;
                Safe(mb.m_UpdateDelegate);
            }
        }

        internal static void RunLateUpdates()
        {
            int n = s_Behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = s_Behaviours[i];
                if (mb.m_LateUpdateDelegate == null || mb.m_Destroyed || !mb.m_Started || !mb.m_EnabledState) continue;
                Safe(mb.m_LateUpdateDelegate);
            }
        }

        internal static void EndFrame()
        {
            Coroutines.Run(true);
            EndOfFrameDone = true;
            ProcessDestroyQueue();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            InFrame = false;
        }

        // ---- Invoke -----------------------------------------------------------------------------
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.Target == mb && (method == null || e.Method == method)) e.Cancelled = true;
            s_Invokes.RemoveAll(e => e.Cancelled);
        }

        internal static void RunInvokes()
        {
            InvokeEntry[] snapshot = s_Invokes.ToArray();
            foreach (InvokeEntry e in snapshot)
            {
                if (e.Cancelled) continue;
                if (e.Target == null || e.Target.m_Destroyed) { e.Cancelled = true; continue; }
                if (Time.s_Time < e.Due - 1e-5) continue;
                if (e.Rate > 0f) e.Due += e.Rate;
                else e.Cancelled = true;
                MethodInfo m = FindMethod(e.Target.GetType(), e.Method, null);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
                    e.Cancelled = true;
                    continue;
                }
                try { m.Invoke(e.Target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new object[] { null }, null); }
                catch (Exception ex) { Debug.LogException(ex); }
            }
            s_Invokes.RemoveAll(x => x.Cancelled);
        }

        // ---- messages ---------------------------------------------------------------------------
        static readonly Dictionary<(Type, string, Type), MethodInfo> s_MethodCache = new Dictionary<(Type, string, Type), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            Type vt = value == null ? null : value.GetType();
            var key = (type, name, vt);
            MethodInfo found;
            lock (s_MethodCache)
                if (s_MethodCache.TryGetValue(key, out found)) return found;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
                {
                    if (m.Name != name || m.ContainsGenericParameters) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0) { if (zero == null) zero = m; }
                    else if (ps.Length == 1 && one == null)
                    {
                        Type pt = ps[0].ParameterType;
                        if (vt == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsAssignableFrom(vt)) one = m;
                    }
                }
                if (zero != null || one != null) break;
            }
            found = value != null ? (one ?? zero) : (zero ?? one);
            lock (s_MethodCache) s_MethodCache[key] = found;
            return found;
        }

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            if (go == null || go.m_Destroyed) return false;
            bool found = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed || !mb.m_Enabled) continue;
                MethodInfo m = FindMethod(mb.GetType(), methodName, value);
                if (m == null) continue;
                found = true;
                try
                {
                    object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
                    object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                    if (r is IEnumerator e && go.activeInHierarchy) mb.StartCoroutine(e);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
            return found;
        }

        // ---- types ------------------------------------------------------------------------------
        static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();
        internal static Assembly GameAssembly;

        internal static Type FindTypeByName(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            lock (s_TypeCache)
            {
                Type cached;
                if (s_TypeCache.TryGetValue(name, out cached)) return cached;
            }
            List<Assembly> assemblies = new List<Assembly>();
            if (GameAssembly != null) assemblies.Add(GameAssembly);
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assemblies.Contains(a) || a.IsDynamic) continue;
                string an = a.GetName().Name ?? "";
                if (an.StartsWith("System") || an.StartsWith("Microsoft") || an == "mscorlib" || an == "netstandard") continue;
                assemblies.Add(a);
            }
            Type best = null;
            int bestScore = -1;
            foreach (Assembly a in assemblies)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t == null) continue;
                    int score;
                    if (t.FullName == name) score = 10;
                    else if (t.Name == name && !t.IsNested) score = t.Namespace == null ? 6 : (t.Namespace.StartsWith("UnityEngine") ? 5 : 4);
                    else if (t.Name == name) score = 2;
                    else continue;
                    if (typeof(Object).IsAssignableFrom(t)) score += 1;
                    if (score > bestScore) { best = t; bestScore = score; }
                }
            }
            if (best != null)
                lock (s_TypeCache) s_TypeCache[name] = best;
            return best;
        }

        // ---- destruction ------------------------------------------------------------------------
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is GameObject go && go.m_IsAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (obj is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            s_DestroyQueue.Add(new DestroyEntry { Target = obj, Due = Time.s_Time + Math.Max(0f, t) });
        }

        static void ProcessDestroyQueue()
        {
            if (s_DestroyQueue.Count == 0) return;
            List<DestroyEntry> keep = new List<DestroyEntry>();
            List<DestroyEntry> now = new List<DestroyEntry>();
            foreach (DestroyEntry e in s_DestroyQueue)
                (Time.s_Time >= e.Due - 1e-5 ? now : keep).Add(e);
            s_DestroyQueue = keep;
            foreach (DestroyEntry e in now)
                if (!e.Target.m_Destroyed) DestroyNow(e.Target);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_Destroyed = true;
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed || go.m_PendingDestroy) return;
            List<GameObject> all = SubtreeList(go);
            foreach (GameObject g in all) g.m_PendingDestroy = true;
            if (!go.m_IsAsset)
            {
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_EnabledState)
                        {
                            mb.m_EnabledState = false;
                            Call(mb, mb.Callbacks.OnDisable);
                        }
                foreach (GameObject g in all)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                            Call(mb, mb.Callbacks.OnDestroy);
            }
            Transform tr = go.m_Transform;
            if (tr.m_Parent != null) { tr.m_Parent.m_Children.Remove(tr); tr.m_Parent = null; }
            else RemoveRoot(go);
            foreach (GameObject g in all)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components.ToArray())
                {
                    c.m_Destroyed = true;
                    if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); CancelInvoke(mb, null); }
                    if (!g.m_IsAsset)
                    {
                        try { c.OnEngineDetach(); }
                        catch (Exception e) { Debug.LogException(e); }
                    }
                }
            }
        }

        internal static void DestroyComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            if (c is MonoBehaviour mb && go != null && !go.m_IsAsset)
            {
                if (mb.m_EnabledState)
                {
                    mb.m_EnabledState = false;
                    Call(mb, mb.Callbacks.OnDisable);
                }
                if (mb.m_Awoken) Call(mb, mb.Callbacks.OnDestroy);
                Coroutines.StopAll(mb);
                CancelInvoke(mb, null);
            }
            if (go != null) go.m_Components.Remove(c);
            c.m_Destroyed = true;
            if (go != null && !go.m_IsAsset)
            {
                try { c.OnEngineDetach(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // Quit: OnApplicationQuit to every script, then everything is destroyed.
        internal static void Shutdown()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) Call(mb, mb.Callbacks.OnApplicationQuit);
            foreach (GameObject root in s_Roots.ToArray())
                if (!root.m_Destroyed) DestroyGameObject(root);
            s_DestroyQueue.Clear();
            s_Invokes.Clear();
            Coroutines.Reset();
        }

        // ---- Instantiate ------------------------------------------------------------------------
        internal static Object InstantiateObject(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component comp) srcGo = comp.m_GameObject;
            if (srcGo == null) return original.CloneAsset();

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(srcGo, map);
            CopyAllFields(map);
            clone.name = srcGo.name + "(Clone)";

            Transform ct = clone.m_Transform;
            Transform st = srcGo.m_Transform;
            SetLive(clone);
            if (parent != null && !parent.m_Destroyed)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
                if (parent.m_GameObject.m_IsAsset) MarkAssetTree(clone, true);
            }
            else AddRoot(clone);
            if (position.HasValue)
            {
                ct.position = position.Value;
                ct.rotation = rotation ?? Quaternion.identity;
            }
            else if (parent != null && worldSpace)
            {
                ct.position = st.position;
                ct.rotation = st.rotation;
            }
            ActivateClone(clone);
            return original is Component ? map[original] : clone;
        }

        static void SetLive(GameObject root)
        {
            foreach (GameObject g in Subtree(root)) g.m_IsAsset = false;
        }

        static void MarkAssetTree(GameObject root, bool asset)
        {
            foreach (GameObject g in Subtree(root)) g.m_IsAsset = asset;
        }

        // Registers the components of a fresh copy and runs Awake/OnEnable where active.
        internal static void ActivateClone(GameObject clone)
        {
            if (clone.m_IsAsset) return;
            foreach (GameObject g in SubtreeList(clone))
                foreach (Component c in g.m_Components.ToArray()) Register(c);
            RefreshActivation(clone);
        }

        // Builds a copy of a hierarchy as prefab-like (asset) objects; map gets original -> copy.
        internal static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, true);
            g.m_ActiveSelf = src.m_ActiveSelf;
            g.layer = src.layer;
            g.tag = src.tag;
            g.isStatic = src.isStatic;
            map[src] = g;
            Transform st = src.m_Transform;
            if (st is RectTransform srt)
            {
                RectTransform rt = ConvertToRectTransform(g);
                rt.m_AnchorMin = srt.m_AnchorMin;
                rt.m_AnchorMax = srt.m_AnchorMax;
                rt.m_Pivot = srt.m_Pivot;
                rt.m_SizeDelta = srt.m_SizeDelta;
            }
            Transform gt = g.m_Transform;
            gt.m_LocalPosition = st.m_LocalPosition;
            gt.m_LocalRotation = st.m_LocalRotation;
            gt.m_LocalScale = st.m_LocalScale;
            map[st] = gt;
            for (int i = 1; i < src.m_Components.Count; i++)
            {
                Component c = src.m_Components[i];
                if (c.m_Destroyed) continue;
                Component nc = CreateComponent(c.GetType(), g);
                if (nc == null) continue;
                if (nc is Behaviour nb && c is Behaviour ob) nb.m_Enabled = ob.m_Enabled;
                if (c.m_PrefabMembers != null) nc.m_PrefabMembers = new List<string>(c.m_PrefabMembers);
                map[c] = nc;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_GameObject.m_Destroyed) continue;
                GameObject cc = CloneTree(child.m_GameObject, map);
                cc.m_Transform.m_Parent = gt;
                gt.m_Children.Add(cc.m_Transform);
            }
            return g;
        }

        static void CopyAllFields(Dictionary<Object, Object> map)
        {
            foreach (KeyValuePair<Object, Object> kv in new List<KeyValuePair<Object, Object>>(map))
            {
                if (!(kv.Key is Component src) || src is Transform) continue;
                Component dst = (Component)kv.Value;
                try { FieldCopier.Copy(src, dst, map); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
