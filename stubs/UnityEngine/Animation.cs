// Stand-in for UnityEngine animation (Animator, AnimatorStateInfo, RuntimeAnimatorController, StateMachineBehaviour, Animation, AnimationClip): parameters and states are kept, nothing moves; a state counts as finished one frame after it starts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name, m_Tag;
        internal float m_NormalizedTime, m_Length, m_Speed;
        internal bool m_Loop;

        public int fullPathHash { get { return m_FullPath; } }
        public int shortNameHash { get { return m_Name; } }
        [Obsolete] public int nameHash { get { return m_FullPath; } }
        public int tagHash { get { return m_Tag; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return m_Loop; } }
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_Name;
        }
        public bool IsTag(string tag) { return Animator.StringToHash(tag) == m_Tag; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public struct AnimatorTransitionInfo
    {
        public int fullPathHash { get { return 0; } }
        public int nameHash { get { return 0; } }
        public float normalizedTime { get { return 0f; } }
        public bool IsName(string name) { return false; }
    }

    public sealed class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash { get { return Animator.StringToHash(name); } }
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; }
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop; } }
        public Bounds localBounds { get; set; }
        public void SampleAnimation(GameObject go, float time) { }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
        public void ClearCurves() { }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name]
        {
            get { AnimationClip c; return m_Overrides.TryGetValue(name, out c) ? c : null; }
            set { m_Overrides[name] = value; }
        }
        public AnimationClip this[AnimationClip clip]
        {
            get { return clip == null ? null : this[clip.name]; }
            set { if (clip != null) this[clip.name] = value; }
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateMachineEnter(Animator animator, int stateMachinePathHash) { }
        public virtual void OnStateMachineExit(Animator animator, int stateMachinePathHash) { }
    }

    public class Animator : Behaviour
    {
        // State names the controller knows (settable from a prefab: Animator(states=[Idle Walk])); empty = any state is accepted.
        string[] states = new string[0];
        string defaultState = "";
        // State machine behaviours attached to the controller (they receive OnStateEnter/OnStateExit on Play).
        List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        // The clips' animation events (settable from a prefab: Animator(events=["MoveIn:HandleAnimationEvent:DONE"])), each
        // "State:Function[:argument]": sent to the object's components when that state's animation ends (one frame after it starts).
        string[] events = new string[0];
        // The controller's transitions (settable from a prefab: Animator(transitions=["CastSelf>Cast", "!CastOther>Idle"])), each
        // "Parameter>State": a trigger, or a bool set true ("!Parameter": set false), enters that state. Without one, a
        // parameter named like a known state enters it.
        string[] transitions = new string[0];
        int m_EventsFiredFrame = int.MinValue;
        static readonly List<Animator> s_WithEvents = new List<Animator>();

        string m_State;
        int m_StateHash;
        int m_StateFrame = -1;
        float m_StartNormalizedTime;
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        readonly Dictionary<int, string> m_ParamNames = new Dictionary<int, string>();
        readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public bool applyRootMotion { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public float playbackTime { get; set; }
        public bool isInitialized { get { return m_GameObject != null && m_GameObject.activeInHierarchy && runtimeAnimatorController != null; } }
        public bool hasBoundPlayables { get { return false; } }
        public bool isHuman { get { return false; } }
        public bool hasRootMotion { get { return false; } }
        public int layerCount { get { return 1; } }
        public int parameterCount { get { return m_ParamNames.Count; } }

        // ---- hashing (CRC32 of the name, as Unity does) ------------------------------------------
        static readonly uint[] s_Crc = BuildCrc();
        static uint[] BuildCrc()
        {
            uint[] t = new uint[256];
            for (uint i = 0; i < 256; i++)
            {
                uint c = i;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                t[i] = c;
            }
            return t;
        }
        public static int StringToHash(string name)
        {
            if (name == null) return 0;
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name)) crc = s_Crc[(crc ^ b) & 0xFF] ^ (crc >> 8);
            return (int)(crc ^ 0xFFFFFFFFu);
        }

        // ---- states ------------------------------------------------------------------------------
        string CurrentState
        {
            get
            {
                if (m_State == null)
                {
                    m_State = !string.IsNullOrEmpty(defaultState) ? defaultState : (states != null && states.Length > 0 ? states[0] : "");
                    m_StateHash = StringToHash(m_State);
                    m_StateFrame = Engine.CurrentFrame;
                }
                return m_State;
            }
        }

        string StateName(int hash)
        {
            if (states != null)
                foreach (string s in states)
                    if (StringToHash(s) == hash || StringToHash("Base Layer." + s) == hash) return s;
            return null;
        }

        public bool HasState(int layerIndex, int stateID)
        {
            if (layerIndex != 0 && layerIndex != -1) return false;
            if (states == null || states.Length == 0) return true;
            return StateName(stateID) != null;
        }

        AnimatorStateInfo MakeInfo(string state, int hash, int startFrame, float startTime)
        {
            float t = startTime;
            if (Engine.CurrentFrame > startFrame && speed != 0f) t = Math.Max(1f, startTime);
            return new AnimatorStateInfo
            {
                m_FullPath = StringToHash("Base Layer." + state),
                m_Name = hash,
                m_NormalizedTime = t,
                m_Length = Time.FrameStep,
                m_Speed = 1f,
            };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string s = CurrentState;
            return MakeInfo(s, m_StateHash, m_StateFrame, m_StartNormalizedTime);
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public int GetCurrentAnimatorClipInfoCount(int layerIndex) { return 0; }

        void Enter(string state, int hash, float normalizedTime)
        {
            AnimatorStateInfo old = GetCurrentAnimatorStateInfo(0);
            bool had = m_State != null && m_State.Length > 0;
            m_State = state;
            m_StateHash = hash;
            m_StateFrame = Engine.CurrentFrame;
            m_StartNormalizedTime = float.IsNegativeInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour b in behaviours.ToArray())
            {
                if (b == null) continue;
                try
                {
                    if (had) b.OnStateExit(this, old, 0);
                    b.OnStateEnter(this, info, 0);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        internal override void OnEngineAttach() { if (events != null && events.Length > 0 && !s_WithEvents.Contains(this)) s_WithEvents.Add(this); }
        internal override void OnEngineDetach() { s_WithEvents.Remove(this); }
        internal static void ResetEvents() { s_WithEvents.Clear(); }

        // Fires the events of each state whose animation has ended since the last frame (called after Update).
        internal static void FireEvents()
        {
            foreach (Animator a in s_WithEvents.ToArray())
            {
                if (a.m_Destroyed || !a.isActiveAndEnabled) continue;
                string state = a.CurrentState;
                if (Engine.CurrentFrame <= a.m_StateFrame || a.m_EventsFiredFrame == a.m_StateFrame) continue;
                a.m_EventsFiredFrame = a.m_StateFrame;
                foreach (string e in a.events)
                {
                    string[] parts = e.Split(':');
                    if (parts.Length < 2 || parts[0].Trim() != state) continue;
                    if (parts.Length > 2) a.gameObject.SendMessage(parts[1].Trim(), parts[2].Trim(), SendMessageOptions.DontRequireReceiver);
                    else a.gameObject.SendMessage(parts[1].Trim(), SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == null) return;
            int hash = StringToHash(stateName);
            string shortName = stateName.StartsWith("Base Layer.") ? stateName.Substring("Base Layer.".Length) : stateName;
            if (!HasState(0, hash)) { if (logWarnings) Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            Enter(shortName, StringToHash(shortName), normalizedTime);
        }
        public void Play(int stateNameHash) { Play(stateNameHash, -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(stateNameHash, layer, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (!HasState(0, stateNameHash)) { if (logWarnings) Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            string name = StateName(stateNameHash) ?? ("#" + stateNameHash);
            Enter(name, StateName(stateNameHash) != null ? StringToHash(name) : stateNameHash, normalizedTime);
        }
        public void PlayInFixedTime(string stateName) { Play(stateName); }
        public void PlayInFixedTime(string stateName, int layer) { Play(stateName, layer); }
        public void PlayInFixedTime(string stateName, int layer, float fixedTime) { Play(stateName, layer); }
        public void PlayInFixedTime(int stateNameHash) { Play(stateNameHash); }
        public void PlayInFixedTime(int stateNameHash, int layer) { Play(stateNameHash, layer); }
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) { Play(stateName, layer, normalizedTime); }
        public void CrossFade(int stateNameHash, float transitionDuration) { Play(stateNameHash); }
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) { Play(stateNameHash, layer); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration) { Play(stateName); }
        public void CrossFadeInFixedTime(string stateName, float transitionDuration, int layer) { Play(stateName, layer); }
        public void CrossFadeInFixedTime(int stateNameHash, float transitionDuration) { Play(stateNameHash); }

        [Obsolete] public void Stop() { m_StateFrame = int.MinValue; }
        public void StartPlayback() { }
        public void StopPlayback() { }
        public void StartRecording(int frameCount) { }
        public void StopRecording() { }
        public void Rebind() { m_State = null; }
        public void Update(float deltaTime) { }
        public void WriteDefaultValues() { }

        // ---- parameters --------------------------------------------------------------------------
        int Remember(string name) { int h = StringToHash(name); m_ParamNames[h] = name; return h; }

        void Transition(string parameter)
        {
            foreach (string tr in transitions)
            {
                int arrow = tr.IndexOf('>');
                if (arrow > 0 && tr.Substring(0, arrow).Trim() == parameter) { Play(tr.Substring(arrow + 1).Trim()); return; }
            }
            if (states != null && Array.IndexOf(states, parameter) >= 0) Play(parameter);
        }

        public void SetTrigger(string name) { m_Bools[Remember(name)] = true; Transition(name); }
        public void SetTrigger(int id) { m_Bools[id] = true; }
        public void ResetTrigger(string name) { m_Bools[Remember(name)] = false; }
        public void ResetTrigger(int id) { m_Bools[id] = false; }
        public void SetBool(string name, bool value) { m_Bools[Remember(name)] = value; Transition(value ? name : "!" + name); }
        public void SetBool(int id, bool value) { m_Bools[id] = value; }
        public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(StringToHash(name), out v) && v; }
        public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
        public void SetInteger(string name, int value) { m_Ints[Remember(name)] = value; }
        public void SetInteger(int id, int value) { m_Ints[id] = value; }
        public int GetInteger(string name) { int v; return m_Ints.TryGetValue(StringToHash(name), out v) ? v : 0; }
        public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }
        public void SetFloat(string name, float value) { m_Floats[Remember(name)] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Floats[Remember(name)] = value; }
        public void SetFloat(int id, float value) { m_Floats[id] = value; }
        public void SetFloat(int id, float value, float dampTime, float deltaTime) { m_Floats[id] = value; }
        public float GetFloat(string name) { float v; return m_Floats.TryGetValue(StringToHash(name), out v) ? v : 0f; }
        public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
        public bool IsParameterControlledByCurve(string name) { return false; }
        public bool IsParameterControlledByCurve(int id) { return false; }

        public AnimatorControllerParameter[] parameters
        {
            get
            {
                List<AnimatorControllerParameter> list = new List<AnimatorControllerParameter>();
                foreach (var kv in m_ParamNames)
                {
                    AnimatorControllerParameterType t = m_Floats.ContainsKey(kv.Key) ? AnimatorControllerParameterType.Float
                        : m_Ints.ContainsKey(kv.Key) ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Bool;
                    list.Add(new AnimatorControllerParameter { name = kv.Value, type = t });
                }
                return list.ToArray();
            }
        }
        public AnimatorControllerParameter GetParameter(int index) { return parameters[index]; }

        // ---- layers ------------------------------------------------------------------------------
        public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
        public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : ""; }
        public float GetLayerWeight(int layerIndex) { float w; return m_LayerWeights.TryGetValue(layerIndex, out w) ? w : (layerIndex == 0 ? 1f : 0f); }
        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

        // ---- behaviours --------------------------------------------------------------------------
        public T GetBehaviour<T>() where T : StateMachineBehaviour
        {
            foreach (StateMachineBehaviour b in behaviours) if (b is T t) return t;
            return null;
        }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            List<T> list = new List<T>();
            foreach (StateMachineBehaviour b in behaviours) if (b is T t) list.Add(t);
            return list.ToArray();
        }

        public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }
        public void SetLookAtPosition(Vector3 lookAtPosition) { }
        public void SetLookAtWeight(float weight) { }
    }

    public enum HumanBodyBones { Hips = 0, Head = 10 }

    public class Avatar : Object
    {
        public bool isValid { get { return true; } }
        public bool isHuman { get { return false; } }
    }

    public sealed class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float normalizedTime { get; set; }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get; set; } = 1f;
        public float length { get { return clip != null ? clip.length : 0f; } }
        public int layer { get; set; }
    }

    // Legacy animation component: a clip finishes one frame after it starts (looping ones keep playing).
    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        string m_Playing;
        int m_PlayFrame = -1;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!m_States.TryGetValue(name, out s)) { s = new AnimationState { name = name }; m_States[name] = s; }
                return s;
            }
        }

        bool Loops { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || (m_Playing != null && m_States.TryGetValue(m_Playing, out var s) && (s.wrapMode == WrapMode.Loop || s.wrapMode == WrapMode.PingPong)); } }

        public bool isPlaying { get { return m_Playing != null && (Loops || Engine.CurrentFrame <= m_PlayFrame); } }
        public bool IsPlaying(string name) { return isPlaying && m_Playing == name; }

        public bool Play() { return Play(clip != null ? clip.name : "", PlayMode.StopSameLayer); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            m_Playing = animation ?? "";
            m_PlayFrame = Engine.CurrentFrame;
            this[m_Playing].enabled = true;
            return true;
        }
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation); }
        public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
        public AnimationState PlayQueued(string animation, QueueMode queue) { Play(animation); return this[animation]; }
        public AnimationState CrossFadeQueued(string animation) { Play(animation); return this[animation]; }
        public void Blend(string animation) { }
        public void Blend(string animation, float targetWeight) { }
        public void Stop() { m_Playing = null; }
        public void Stop(string name) { if (m_Playing == name) m_Playing = null; }
        public void Rewind() { }
        public void Rewind(string name) { }
        public void Sample() { }
        public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }
        public void RemoveClip(string clipName) { m_States.Remove(clipName); }
        public void RemoveClip(AnimationClip clip) { if (clip != null) m_States.Remove(clip.name); }
        public int GetClipCount() { return m_States.Count; }
        public AnimationClip GetClip(string name) { AnimationState s; return m_States.TryGetValue(name, out s) ? s.clip : null; }
        public IEnumerator GetEnumerator() { return new List<AnimationState>(m_States.Values).GetEnumerator(); }
    }

    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
}
