// Stand-in for the Unity engine's main thread: a TaskScheduler inside which host code and every engine callback run,
// so continuations that game code schedules from there are queued and run during the next frame, in order. While it
// runs, the thread's SynchronizationContext posts to the same queue, as Unity's main-thread context does.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal sealed class MainThreadScheduler : TaskScheduler
    {
        private static readonly MainThreadScheduler instance = new();
        private static readonly SynchronizationContext context = new MainThreadContext();
        private readonly List<Task> queue = new();

        private sealed class MainThreadContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
                new Task(() => callback(state)).Start(instance);
            }
        }

        internal static void Run(Action action)
        {
            if (TaskScheduler.Current == instance)
            {
                action();
                return;
            }
            var task = new Task(action);
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                task.RunSynchronously(instance);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
            if (task.IsFaulted)
            {
                ExceptionDispatchInfo.Capture(task.Exception.InnerException).Throw();
            }
        }

        // Runs the continuations queued before this frame; those they queue wait for the next one.
        internal static void RunQueued()
        {
            Task[] due;
            lock (instance.queue)
            {
                due = instance.queue.ToArray();
                instance.queue.Clear();
            }
            foreach (Task task in due)
            {
                instance.TryExecuteTask(task);
            }
        }

        internal static void Clear()
        {
            lock (instance.queue)
            {
                instance.queue.Clear();
            }
        }

        protected override void QueueTask(Task task)
        {
            lock (queue)
            {
                queue.Add(task);
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            return TryExecuteTask(task);
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (queue)
            {
                return queue.ToArray();
            }
        }
    }
}
