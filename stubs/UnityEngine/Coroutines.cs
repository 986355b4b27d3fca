// Stand-in for the Unity engine: coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine may yield.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Waits for seconds of game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>A running coroutine; yielding it waits for it to finish.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int frame;
        internal double resumeAt = double.NegativeInfinity;
        internal Coroutine waitFor;
        internal AsyncOperation waitOp;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
    }

    /// <summary>The engine's coroutine scheduler.</summary>
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            if (co == null) return;
            co.done = true;
            running.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            for (int i = running.Count - 1; i >= 0; i--)
            {
                if (ReferenceEquals(running[i].owner, owner))
                {
                    running[i].done = true;
                    running.RemoveAt(i);
                }
            }
        }

        /// <summary>Runs the coroutine up to its next yield and records what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.done) return;
                if (!more)
                {
                    Finish(co);
                    return;
                }
                object y = co.routine.Current;
                co.frame = Time.frameCount;
                co.resumeAt = double.NegativeInfinity;
                co.waitFor = null;
                co.waitOp = null;
                switch (y)
                {
                    case WaitForSeconds w:
                        co.resumeAt = Time.timeD + w.seconds;
                        break;
                    case Coroutine c:
                        if (c.done) continue;
                        co.waitFor = c;
                        c.waiters.Add(co);
                        break;
                    case IEnumerator e:
                        Coroutine inner = new Coroutine { owner = co.owner, routine = e };
                        running.Add(inner);
                        co.waitFor = inner;
                        inner.waiters.Add(co);
                        Advance(inner);
                        if (inner.done) continue;
                        break;
                    case AsyncOperation op:
                        co.waitOp = op;
                        break;
                }
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            foreach (Coroutine w in co.waiters.ToArray())
            {
                if (!w.done && w.waitFor == co) Advance(w);
            }
        }

        /// <summary>Resumes coroutines waiting for the next frame, for time or for another coroutine or operation (after Update).</summary>
        internal static void Resume()
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.waitFor != null || co.frame >= Time.frameCount) continue;
                if (co.waitOp != null && !co.waitOp.isDone) continue;
                if (Time.timeD + 1e-6 < co.resumeAt) continue;
                Advance(co);
            }
        }
    }
}
