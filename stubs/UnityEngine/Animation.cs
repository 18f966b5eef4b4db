// Stand-in for UnityEngine animation (Animator, AnimatorStateInfo, RuntimeAnimatorController, StateMachineBehaviour): parameters and states are kept, nothing moves; a state counts as finished one frame after it starts.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name;
        internal float m_NormalizedTime, m_Length, m_Speed;

        public int fullPathHash { get { return m_FullPath; } }
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == m_FullPath || h == m_Name;
        }
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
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

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public bool logWarnings { get; set; } = true;
        public bool isInitialized { get { return m_GameObject != null && m_GameObject.activeInHierarchy && runtimeAnimatorController != null; } }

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
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == null) return;
            int hash = StringToHash(stateName);
            string shortName = stateName.StartsWith("Base Layer.") ? stateName.Substring("Base Layer.".Length) : stateName;
            if (!HasState(0, hash)) { if (logWarnings) Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            Enter(shortName, StringToHash(shortName), normalizedTime);
        }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (!HasState(0, stateNameHash)) { if (logWarnings) Debug.LogWarning("Animator.GotoState: State could not be found"); return; }
            string name = StateName(stateNameHash) ?? ("#" + stateNameHash);
            Enter(name, StateName(stateNameHash) != null ? StringToHash(name) : stateNameHash, normalizedTime);
        }

        [Obsolete] public void Stop() { m_StateFrame = int.MinValue; }

        // ---- parameters --------------------------------------------------------------------------
        int Remember(string name) { int h = StringToHash(name); m_ParamNames[h] = name; return h; }

        void Transition(string parameter)
        {
            foreach (string tr in transitions)
            {
                // "From|Param>State" holds only in state From; with no State, the parameter leaves From as it is
                string rule = tr;
                int bar = rule.IndexOf('|');
                if (bar > 0)
                {
                    if (rule.Substring(0, bar).Trim() != CurrentState) continue;
                    rule = rule.Substring(bar + 1);
                }
                int arrow = rule.IndexOf('>');
                if (arrow <= 0 || rule.Substring(0, arrow).Trim() != parameter) continue;
                string target = rule.Substring(arrow + 1).Trim();
                if (target.Length > 0) Play(target);
                return;
            }
            if (states != null && Array.IndexOf(states, parameter) >= 0) Play(parameter);
        }

        public void SetTrigger(string name) { m_Bools[Remember(name)] = true; Transition(name); }
        public void SetBool(string name, bool value) { m_Bools[Remember(name)] = value; Transition(value ? name : "!" + name); }
        public void SetInteger(string name, int value) { m_Ints[Remember(name)] = value; }
        public void SetFloat(string name, float value) { m_Floats[Remember(name)] = value; }

        // ---- layers ------------------------------------------------------------------------------
        public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
    }
}
