// Stand-in for the Unity engine's Component: something attached to a GameObject, with the look-ups that pass through to
// its GameObject, and the lifecycle bookkeeping (Awake once, OnEnable/OnDisable) the engine keeps for it.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject => owner;

        public Transform transform => owner.transform;

        public override string name
        {
            get => owner.name;
            set => owner.name = value;
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return owner.GetComponentInParent<T>();
        }

        // Called when the GameObject becomes live (active in a scene) or the component is added to a live one.
        internal virtual void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Awoken();
            }
        }

        internal virtual void Awoken()
        {
        }

        internal virtual void ObjectDeactivated()
        {
            Deactivate();
        }

        internal virtual void Deactivate()
        {
        }

        internal virtual void Teardown()
        {
            Deactivate();
            isDestroyed = true;
        }
    }
}
