// Stand-in for the Unity engine's UnityEvent and UnityEvent<T0>: events with listeners added in code.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void RemoveListener(UnityAction call) => Remove(call);

        public void Invoke() => InvokeAll(listener => ((UnityAction)listener)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);

        public void Invoke(T0 arg0) => InvokeAll(listener => ((UnityAction<T0>)listener)(arg0));
    }
}
