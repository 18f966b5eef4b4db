// Stand-in for UnityEngine.MonoBehaviour (Unity engine): script life cycle, coroutines, Invoke.
using System;
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnabledState;   // OnEnable called without a matching OnDisable
        internal bool m_StartQueued;
        internal bool m_Registered;
        internal Engine.ScriptCallbacks m_Callbacks;
        internal Action m_UpdateDelegate, m_FixedUpdateDelegate, m_LateUpdateDelegate;

        internal Engine.ScriptCallbacks Callbacks
        {
            get
            {
                if (m_Callbacks == null)
                {
                    m_Callbacks = Engine.ScriptCallbacks.For(GetType());
                    m_UpdateDelegate = m_Callbacks.MakeAction(this, m_Callbacks.Update);
                    m_FixedUpdateDelegate = m_Callbacks.MakeAction(this, m_Callbacks.FixedUpdate);
                    m_LateUpdateDelegate = m_Callbacks.MakeAction(this, m_Callbacks.LateUpdate);
                }
                return m_Callbacks;
            }
        }

        // Brings Awake / OnEnable / OnDisable up to date with the object's activation and the enabled flag.
        internal void RefreshState()
        {
            if (m_Destroyed || m_GameObject == null || m_GameObject.m_IsAsset) return;
            Engine.ScriptCallbacks cb = Callbacks;
            bool goActive = m_GameObject.activeInHierarchy;
            if (goActive && !m_Awoken)
            {
                m_Awoken = true;
                Engine.Call(this, cb.Awake);
                if (m_Destroyed) return;
                goActive = m_GameObject.activeInHierarchy;
            }
            bool want = goActive && m_Enabled;
            if (want && !m_EnabledState)
            {
                m_EnabledState = true;
                if (!m_Started && !m_StartQueued)
                {
                    m_StartQueued = true;
                    Engine.QueueStart(this);
                }
                Engine.Call(this, cb.OnEnable);
            }
            else if (!want && m_EnabledState)
            {
                m_EnabledState = false;
                Engine.Call(this, cb.OnDisable);
            }
            if (!m_GameObject.activeInHierarchy)
                Coroutines.StopAll(this);
        }

        // ---- coroutines --------------------------------------------------------------------------
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        // ---- Invoke ------------------------------------------------------------------------------
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.ScriptCallbacks cb = Engine.ScriptCallbacks.For(type);
            Engine.Call(so, cb.Awake);
            Engine.Call(so, cb.OnEnable);
            return so;
        }
    }
}
