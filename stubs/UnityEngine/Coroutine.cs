// Stand-in for the Unity engine's coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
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

    public abstract class CustomYieldInstruction : IEnumerator
    {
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

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < until; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            // Only jumps from 0 to 1 when the operation finishes; Unity reports partial progress
            // while loading.
            get { return isDone ? 1f : 0f; }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        float waitUntil;
        int waitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            if (routine != null) stack.Push(routine);
            else done = true;
        }

        internal bool AtEndOfFrame
        {
            get { return waitingOn is WaitForEndOfFrame; }
        }

        internal bool Ready()
        {
            switch (waitingOn)
            {
                case null:
                    return Time.frameCount > waitFrame;
                case WaitForEndOfFrame _:
                    return true;
                case WaitForSeconds _:
                    return Time.time >= waitUntil;
                case Coroutine co:
                    return co.done;
                case AsyncOperation op:
                    return op.isDone;
                case CustomYieldInstruction c:
                    return !c.keepWaiting;
                // WaitForFixedUpdate falls through to here, so it resumes in the next frame's
                // coroutine pass after Update; Unity resumes it after the physics step.
                default:
                    return Time.frameCount > waitFrame;
            }
        }

        internal void Step()
        {
            while (!done)
            {
                if (!owner.Alive || stack.Count == 0)
                {
                    done = true;
                    return;
                }
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    done = true;
                    Debug.LogException(e);
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                Wait(current);
                return;
            }
        }

        void Wait(object current)
        {
            waitingOn = current;
            waitFrame = Time.frameCount;
            if (current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
        }

        internal void Resume()
        {
            waitingOn = null;
            Step();
        }
    }
}
