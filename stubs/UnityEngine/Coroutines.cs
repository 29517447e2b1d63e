// Stand-in for the Unity engine (UnityEngine.dll): only the members the game's files call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Base of the objects a coroutine can yield to wait.</summary>
    public class YieldInstruction
    {
    }

    /// <summary>Waits the given number of seconds of (simulated, scaled) game time.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>Resumes at the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Resumes after the next FixedUpdate.</summary>
    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A wait that lasts while <see cref="keepWaiting"/> is true (polled every frame).</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        /// <summary>True while the coroutine must keep waiting.</summary>
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    /// <summary>A running coroutine; yield it to wait until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitPhase = Coroutines.NotWaiting;
        internal int readyFrame;
        internal double resumeTime;
        internal CustomYieldInstruction custom;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();

        internal Coroutine()
        {
        }
    }

    /// <summary>Runs coroutines from the player loop.</summary>
    internal static class Coroutines
    {
        internal const int NotWaiting = -1;
        internal const int WaitingForCoroutine = -2;

        internal static readonly List<Coroutine> active = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            active.Add(c);
            owner.coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(Coroutine c)
        {
            Finish(c);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in owner.coroutines.ToArray())
            {
                Finish(c);
            }
        }

        /// <summary>Resumes the coroutines waiting for the given loop phase.</summary>
        internal static void Run(int phase)
        {
            foreach (Coroutine c in active.ToArray())
            {
                if (c.done || c.waitPhase != phase || c.readyFrame > Time.frameCount)
                {
                    continue;
                }
                if (c.custom != null && c.custom.keepWaiting)
                {
                    continue;
                }
                if (c.custom == null && c.resumeTime > Time.timeDouble + 1e-9)
                {
                    continue;
                }
                c.waitPhase = NotWaiting;
                c.custom = null;
                c.resumeTime = 0;
                Advance(c);
            }
        }

        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                if (Wait(c, top.Current))
                {
                    return;
                }
            }
        }

        /// <summary>Sets up the wait for a yielded value; false when the coroutine goes on at once.</summary>
        private static bool Wait(Coroutine c, object yielded)
        {
            int nextFrame = Time.frameCount + 1;
            if (yielded == null)
            {
                return SetWait(c, Scene.PhaseCoroutines, nextFrame);
            }
            if (yielded is WaitForSeconds seconds)
            {
                c.resumeTime = Time.timeDouble + seconds.seconds;
                return SetWait(c, Scene.PhaseCoroutines, nextFrame);
            }
            if (yielded is WaitForFixedUpdate)
            {
                return SetWait(c, Scene.PhaseFixed, Scene.inFrame && Scene.phase < Scene.PhaseFixed ? Time.frameCount : nextFrame);
            }
            if (yielded is WaitForEndOfFrame)
            {
                return SetWait(c, Scene.PhaseEndOfFrame, Scene.inFrame && Scene.phase < Scene.PhaseEndOfFrame ? Time.frameCount : nextFrame);
            }
            if (yielded is Coroutine other)
            {
                if (other.done)
                {
                    return false;
                }
                other.waiters.Add(c);
                c.waitPhase = WaitingForCoroutine;
                return true;
            }
            if (yielded is CustomYieldInstruction custom)
            {
                if (!custom.keepWaiting)
                {
                    return false;
                }
                c.custom = custom;
                return SetWait(c, Scene.PhaseCoroutines, nextFrame);
            }
            if (yielded is IEnumerator nested)
            {
                c.stack.Push(nested);
                return false;
            }
            return SetWait(c, Scene.PhaseCoroutines, nextFrame);
        }

        private static bool SetWait(Coroutine c, int phase, int frame)
        {
            c.waitPhase = phase;
            c.readyFrame = frame;
            return true;
        }

        private static void Finish(Coroutine c)
        {
            if (c.done)
            {
                return;
            }
            c.done = true;
            c.stack.Clear();
            active.Remove(c);
            c.owner.coroutines.Remove(c);
            Coroutine[] waiters = c.waiters.ToArray();
            c.waiters.Clear();
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.done && waiter.waitPhase == WaitingForCoroutine)
                {
                    waiter.waitPhase = NotWaiting;
                    Advance(waiter);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in active.ToArray())
            {
                c.done = true;
                c.stack.Clear();
                c.owner.coroutines.Clear();
            }
            active.Clear();
        }
    }
}
