// Stand-in for the Unity engine's GameObject: a named holder of components with an active flag that cascades to its
// children. Becoming live (active in the hierarchy of a scene, not an asset) wakes and enables its components.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> Components = new();
        [NonSerialized] private Transform transformRef;
        [NonSerialized] private bool activeFlag = true;
        [NonSerialized] private bool wasLive;
        [NonSerialized] internal bool keptOnLoad;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] internal bool destroying;

        public GameObject(string name) : this(name, true)
        {
        }

        // A copy under construction is not live until its tree is complete.
        internal GameObject(string name, bool live)
        {
            this.name = name;
            wasLive = live;
            AttachComponent(new Transform());
            EngineHost.GameObjects.Add(this);
        }

        public Transform transform => transformRef;

        public GameObject gameObject => this;

        public bool activeSelf => activeFlag;

        public bool activeInHierarchy => activeFlag && (transformRef.parent is null || transformRef.parent.gameObject.activeInHierarchy);

        internal bool IsLive
        {
            get
            {
                for (Transform t = transformRef; t is not null; t = t.parent)
                {
                    GameObject go = t.gameObject;
                    if (!go.activeFlag || go.isAsset || go.destroying || go.isDestroyed)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeFlag != value)
            {
                activeFlag = value;
                UpdateLive();
            }
        }

        internal void SetActiveSilently(bool value)
        {
            activeFlag = value;
        }

        // Runs Awake/OnEnable or OnDisable where the live state changed, in this object and below.
        internal void UpdateLive()
        {
            bool live = IsLive;
            if (live != wasLive)
            {
                wasLive = live;
                foreach (Component c in Components.ToArray())
                {
                    if (IsLive != live)
                    {
                        break;
                    }
                    if (live)
                    {
                        c.Activate();
                    }
                    else
                    {
                        c.ObjectDeactivated();
                    }
                }
            }
            foreach (Transform child in transformRef.Children.ToArray())
            {
                child.gameObject.UpdateLive();
            }
        }

        public T GetComponent<T>()
        {
            return Components.Where(c => !c.isDestroyed).OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(c => !c.isDestroyed && type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return Components.Where(c => !c.isDestroyed).OfType<T>().ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (includeInactive || go.activeInHierarchy)
            {
                found.AddRange(go.GetComponents<T>());
                foreach (Transform child in go.transformRef.Children)
                {
                    Collect(child.gameObject, includeInactive, found);
                }
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRef; t is not null; t = t.parent)
            {
                T found = t.gameObject.activeInHierarchy ? t.GetComponent<T>() : default;
                if (found is not null)
                {
                    return found;
                }
            }
            return default;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(RectTransform) || componentType == typeof(Transform))
            {
                if (componentType == typeof(RectTransform) && transformRef is not RectTransform)
                {
                    AttachComponent(new RectTransform());
                }
                return transformRef;
            }
            foreach (RequireComponent required in componentType.GetCustomAttributes<RequireComponent>(true))
            {
                if (GetComponent(required.RequiredComponent) is null)
                {
                    AddComponent(required.RequiredComponent);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            SerializedFields.CreateEvents(component);
            AttachComponent(component);
            if (IsLive)
            {
                component.Activate();
            }
            return component;
        }

        // Adds a component without lifecycle calls; a new Transform replaces the current one and takes its place in
        // the hierarchy.
        internal void AttachComponent(Component component)
        {
            component.owner = this;
            if (component is Transform t)
            {
                if (transformRef is not null)
                {
                    t.TakePlaceOf(transformRef);
                    Components[0] = t;
                }
                else
                {
                    Components.Insert(0, t);
                }
                transformRef = t;
                return;
            }
            Components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                EngineHost.Behaviours.Add(behaviour);
            }
        }
    }
}
