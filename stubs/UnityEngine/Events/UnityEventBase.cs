// Stand-in for the Unity engine's UnityEventBase: the listener list of an event; listeners run inside the main
// scheduler, in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private readonly List<Delegate> listeners = new();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        protected void Add(Delegate listener)
        {
            listeners.Add(listener);
        }

        protected void Remove(Delegate listener)
        {
            listeners.Remove(listener);
        }

        protected void InvokeAll(Action<Delegate> call)
        {
            MainThreadScheduler.Run(() =>
            {
                foreach (Delegate listener in listeners.ToArray())
                {
                    call(listener);
                }
            });
        }
    }
}
