// Stand-in for Unity's coroutine machinery (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_WaitKind;          // 0 next frame, 1 seconds, 2 end of frame, 3 coroutine, 4 async operation
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitOperation;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal Action m_OnDone;
        public bool isDone { get { return m_IsDone; } }
        Action<AsyncOperation> m_Completed;

        internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            if (m_OnDone != null) m_OnDone();
            Action<AsyncOperation> c = m_Completed;
            m_Completed = null;
            if (c != null) c(this);
        }
    }

    // Runs every coroutine of every MonoBehaviour.
    internal static class Coroutines
    {
        static List<Coroutine> s_All = new List<Coroutine>();

        internal static void Reset() { s_All = new List<Coroutine>(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Step(co);
            return co;
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
        }

        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); ResumeWaiters(co); return; }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); ResumeWaiters(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y == null) { WaitFrame(co); return; }
                if (y is WaitForSeconds ws)
                {
                    co.m_WaitKind = 1;
                    co.m_ResumeTime = Time.s_Time + ws.m_Seconds;
                    co.m_ResumeFrame = Engine.CurrentFrame + 1;
                    return;
                }
                if (y is WaitForEndOfFrame)
                {
                    co.m_WaitKind = 2;
                    co.m_ResumeFrame = (Engine.InFrame && !Engine.EndOfFrameDone) ? Engine.CurrentFrame : Engine.CurrentFrame + 1;
                    return;
                }
                if (y is Coroutine other)
                {
                    if (other == co || other.m_Done) { WaitFrame(co); return; }
                    co.m_WaitKind = 3;
                    co.m_WaitCoroutine = other;
                    return;
                }
                if (y is AsyncOperation op)
                {
                    if (op.isDone) { WaitFrame(co); return; }
                    co.m_WaitKind = 4;
                    co.m_WaitOperation = op;
                    return;
                }
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                WaitFrame(co);   // WWW and anything else: next frame
                return;
            }
        }

        // Coroutines that yielded this one go on as soon as it ends.
        static void ResumeWaiters(Coroutine done)
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done || c.m_WaitKind != 3 || c.m_WaitCoroutine != done) continue;
                if (c.m_Owner == null || c.m_Owner.m_Destroyed) { Finish(c); continue; }
                c.m_WaitCoroutine = null;
                Step(c);
            }
        }

        static void WaitFrame(Coroutine co)
        {
            co.m_WaitKind = 0;
            co.m_ResumeFrame = Engine.CurrentFrame + 1;
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (endOfFrame) return co.m_WaitKind == 2 && Engine.CurrentFrame >= co.m_ResumeFrame;
            switch (co.m_WaitKind)
            {
                case 0: return Engine.CurrentFrame >= co.m_ResumeFrame;
                case 1: return Engine.CurrentFrame >= co.m_ResumeFrame && Time.s_Time >= co.m_ResumeTime - 1e-5;
                case 3: return co.m_WaitCoroutine == null || co.m_WaitCoroutine.m_Done;
                case 4: return co.m_WaitOperation == null || co.m_WaitOperation.isDone;
                default: return false;
            }
        }

        // The coroutine phase of a frame (endOfFrame = the WaitForEndOfFrame phase).
        internal static void Run(bool endOfFrame)
        {
            int n = s_All.Count;
            for (int i = 0; i < n && i < s_All.Count; i++)
            {
                Coroutine co = s_All[i];
                if (co.m_Done) continue;
                if (co.m_Owner == null || co.m_Owner.m_Destroyed) { Finish(co); continue; }
                if (!Ready(co, endOfFrame)) continue;
                co.m_WaitCoroutine = null;
                co.m_WaitOperation = null;
                Step(co);
            }
            s_All.RemoveAll(c => c.m_Done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All)
                if (co.m_Owner == owner) Finish(co);
        }
    }
}
