// Stand-in for Unity's coroutines (UnityEngine): Coroutine, the yield instructions and the scheduler that resumes them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>Yielded like a nested IEnumerator: resumes the coroutine once keepWaiting turns false.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    /// <summary>Waits in unscaled (real) time, counted from the frame it is yielded.</summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f)
                {
                    m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                }
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait)
                {
                    m_WaitUntil = -1f;
                }
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait
        {
            Frame,
            Seconds,
            EndOfFrame,
            FixedUpdate,
            Coroutine,
            AsyncOperation
        }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_YieldFrame;
        internal float m_WaitUntil;
        internal AsyncOperation m_Operation;
        /// <summary>The coroutine that yielded this one and resumes when it ends.</summary>
        internal Coroutine m_Continuation;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
            m_Stack.Push(routine);
        }
    }

    /// <summary>The running coroutines and the points of the frame where each kind of wait resumes.</summary>
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Reset()
        {
            s_Running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            co.m_Done = true;
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Running)
            {
                if (co.m_Owner == owner && (routine == null || co.m_Routine == routine))
                {
                    co.m_Done = true;
                }
            }
        }

        /// <summary>Resumes the coroutines whose wait of this kind is over (Frame covers seconds and async loads).</summary>
        internal static void Resume(Coroutine.Wait phase)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (!co.m_Done && IsReady(co, phase))
                {
                    Step(co);
                }
            }
            s_Running.RemoveAll(co => co.m_Done);
        }

        private static bool IsReady(Coroutine co, Coroutine.Wait phase)
        {
            switch (co.m_Wait)
            {
                case Coroutine.Wait.Frame:
                    return phase == Coroutine.Wait.Frame && Time.frameCount > co.m_YieldFrame;
                case Coroutine.Wait.Seconds:
                    return phase == Coroutine.Wait.Frame && Time.frameCount > co.m_YieldFrame && Time.time >= co.m_WaitUntil;
                case Coroutine.Wait.AsyncOperation:
                    return phase == Coroutine.Wait.Frame && Time.frameCount > co.m_YieldFrame && co.m_Operation.isDone;
                case Coroutine.Wait.EndOfFrame:
                case Coroutine.Wait.FixedUpdate:
                    return phase == co.m_Wait;
                default:
                    return false;
            }
        }

        /// <summary>Runs the coroutine to its next yield and records what it waits for.</summary>
        private static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done)
                {
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                IEnumerator nested = current as IEnumerator;
                if (nested != null)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                Coroutine other = current as Coroutine;
                if (other != null)
                {
                    if (other.m_Done)
                    {
                        continue;
                    }
                    other.m_Continuation = co;
                    co.m_Wait = Coroutine.Wait.Coroutine;
                    return;
                }
                co.m_YieldFrame = Time.frameCount;
                co.m_Wait = Coroutine.Wait.Frame;
                if (current is WaitForSeconds)
                {
                    co.m_Wait = Coroutine.Wait.Seconds;
                    co.m_WaitUntil = Time.time + ((WaitForSeconds)current).m_Seconds;
                }
                else if (current is WaitForEndOfFrame)
                {
                    co.m_Wait = Coroutine.Wait.EndOfFrame;
                }
                else if (current is WaitForFixedUpdate)
                {
                    co.m_Wait = Coroutine.Wait.FixedUpdate;
                }
                else if (current is AsyncOperation)
                {
                    co.m_Wait = Coroutine.Wait.AsyncOperation;
                    co.m_Operation = (AsyncOperation)current;
                }
                return;
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            Coroutine next = co.m_Continuation;
            if (next != null && !next.m_Done && next.m_Wait == Coroutine.Wait.Coroutine)
            {
                Step(next);
            }
        }
    }
}
