// Stand-in for the Unity engine: coroutines, yield instructions and Invoke timers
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
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        /// <summary>
        /// Enumerators yielded from inside the routine are pushed here and run within this same
        /// coroutine, and the routine itself is always the bottom entry.
        /// </summary>
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool finished;

        // What the coroutine waits for before its next step.
        internal int resumeFrame;
        internal double resumeTime;
        internal bool waitFixed;
        internal Coroutine waitFor;

        internal bool Ready
        {
            get
            {
                return !waitFixed
                    && World.frame >= resumeFrame
                    && Time.timeD >= resumeTime
                    && (waitFor == null || waitFor.finished);
            }
        }
    }

    internal static class Scheduler
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();

        internal sealed class InvokeTimer
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double due;
            internal bool cancelled;
        }

        internal static void Clear()
        {
            coroutines.Clear();
            invokes.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        // Runs the coroutine up to its next yield and records what it waits for.
        private static void Advance(Coroutine c)
        {
            // The previous waits are cleared, so only the yield reached in this step decides when
            // the coroutine resumes.
            c.resumeFrame = 0;
            c.resumeTime = 0;
            c.waitFixed = false;
            c.waitFor = null;
            while (!c.finished)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                    Finish(c);
                    return;
                }
                // The step may have stopped this coroutine itself, through StopCoroutine or by
                // deactivating its object, and then nothing after the yield is recorded.
                if (c.finished)
                {
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                    }
                    continue;
                }
                object y = top.Current;
                WaitForSeconds seconds = y as WaitForSeconds;
                Coroutine other = y as Coroutine;
                IEnumerator nested = y as IEnumerator;
                if (seconds != null)
                {
                    c.resumeTime = Time.timeD + seconds.seconds;
                    c.resumeFrame = World.frame + 1;
                }
                else if (y is WaitForFixedUpdate)
                {
                    c.waitFixed = true;
                }
                else if (other != null)
                {
                    c.waitFor = other;
                    c.resumeFrame = World.frame + 1;
                }
                else if (nested != null)
                {
                    c.stack.Push(nested);
                    // The nested enumerator takes its first step at once, in the same pass, and
                    // the outer one resumes when the nested one runs out.
                    continue;
                }
                else
                {
                    // null, 0 and anything else: the next frame.
                    c.resumeFrame = World.frame + 1;
                }
                return;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.finished = true;
            coroutines.Remove(c);
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner == (object)owner && match(c))
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            Stop(owner, c => true);
        }

        private static bool OwnerRuns(Coroutine c)
        {
            return !c.owner.destroyed && c.owner.gameObject.activeInHierarchy;
        }

        // After Update: every coroutine whose wait is over takes its next step.
        internal static void ResumeFrame()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.finished && OwnerRuns(c) && c.Ready)
                {
                    Advance(c);
                }
            }
        }

        // After each fixed step: the coroutines waiting for it.
        internal static void ResumeFixed()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.finished && c.waitFixed && OwnerRuns(c))
                {
                    Advance(c);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new InvokeTimer { owner = owner, methodName = methodName, due = Time.timeD + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeTimer t in invokes)
            {
                if (t.owner == (object)owner && (methodName == null || t.methodName == methodName))
                {
                    t.cancelled = true;
                }
            }
            invokes.RemoveAll(t => t.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            foreach (InvokeTimer t in invokes)
            {
                if (!t.cancelled && t.owner == (object)owner && (methodName == null || t.methodName == methodName))
                {
                    return true;
                }
            }
            return false;
        }

        // Invoke timers that are due call their method.
        internal static void RunInvokes()
        {
            foreach (InvokeTimer t in invokes.ToArray())
            {
                if (t.cancelled || t.owner.destroyed)
                {
                    t.cancelled = true;
                    continue;
                }
                if (t.due > Time.timeD)
                {
                    continue;
                }
                // The timer is marked spent before the call, so an Invoke of the same method made
                // inside that method adds a fresh timer, which the RemoveAll below keeps.
                t.cancelled = true;
                if (Messages.Find(t.owner.GetType(), t.methodName) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.methodName + " couldn't be called.");
                    continue;
                }
                Messages.Call(t.owner, t.methodName);
            }
            invokes.RemoveAll(t => t.cancelled);
        }
    }
}
