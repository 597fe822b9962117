// Stand-in for the Unity engine's Coroutine: an IEnumerator stepped by the stand-in's frames. It resumes after null
// (next frame), WaitForSeconds (scaled clock), WaitForSecondsRealtime (unscaled clock), WaitForEndOfFrame,
// or another Coroutine; a yielded IEnumerator runs nested at once.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> Running = new();

        private readonly Stack<IEnumerator> stack = new();
        private object waitingOn;
        private int waitFrame;
        private double resumeTime;

        private Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Routine = routine;
            MethodName = methodName;
            stack.Push(routine);
        }

        internal MonoBehaviour Owner { get; }

        internal IEnumerator Routine { get; }

        internal string MethodName { get; }

        internal bool Finished { get; private set; }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine(owner, routine, methodName);
            Running.Add(coroutine);
            coroutine.MoveOn();
            return coroutine;
        }

        internal static void RunPhase(bool endOfFrame)
        {
            foreach (Coroutine coroutine in Running.ToArray())
            {
                if (!coroutine.Finished && coroutine.IsReady(endOfFrame))
                {
                    coroutine.MoveOn();
                }
            }
        }

        internal void Stop()
        {
            Finished = true;
            Running.Remove(this);
        }

        private bool IsReady(bool endOfFrame)
        {
            if (waitingOn is WaitForEndOfFrame || endOfFrame)
            {
                return waitingOn is WaitForEndOfFrame && endOfFrame;
            }
            if (waitingOn is Coroutine other)
            {
                return other.Finished;
            }
            if (Time.frameCount <= waitFrame)
            {
                return false;
            }
            switch (waitingOn)
            {
                case WaitForSeconds wait:
                    return Time.Exact >= resumeTime;
                case WaitForSecondsRealtime realtime:
                    return !realtime.keepWaiting;
                // Any other yielded value, such as an AsyncOperation, resumes on the next frame in
                // this stub, unlike Unity, which waits until that operation is done.
                default:
                    return true;
            }
        }

        // Runs the routine up to its next yield, inside the main scheduler; an exception ends it and is logged.
        private void MoveOn()
        {
            MainThreadScheduler.Run(() =>
            {
                while (!Finished && stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Stop();
                        return;
                    }
                    if (!moved)
                    {
                        stack.Pop();
                        continue;
                    }
                    object yielded = top.Current;
                    if (yielded is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    waitingOn = yielded;
                    waitFrame = Time.frameCount;
                    if (yielded is WaitForSeconds wait)
                    {
                        resumeTime = Time.Exact + wait.Seconds;
                    }
                    if (yielded is WaitForSecondsRealtime realtime && !realtime.keepWaiting)
                    {
                        continue;
                    }
                    return;
                }
                Stop();
                // As in the engine, a coroutine waiting on this one goes on at once.
                foreach (Coroutine waiting in Running.ToArray())
                {
                    if (ReferenceEquals(waiting.waitingOn, this))
                    {
                        waiting.MoveOn();
                    }
                }
            });
        }
    }
}
