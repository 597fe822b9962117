// Stand-in for the Unity engine's Transform: the object tree (parent, ordered children, Find by path) and positions,
// where a world position is the parent's world position plus the local position (no rotation or scale maths).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] private Transform parentRef;
        [NonSerialized] internal List<Transform> Children = new();
        [SerializeField] private Vector3 localPositionValue;
        [SerializeField] private Quaternion localRotationValue = Quaternion.identity;
        [SerializeField] private Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector3 position
        {
            get => parentRef is null ? localPositionValue : parentRef.position + localPositionValue;
            set => localPositionValue = parentRef is null ? value : value - parentRef.position;
        }

        public Quaternion localRotation
        {
            get => localRotationValue;
            set => localRotationValue = value;
        }

        /// <summary>
        /// Here rotation is just the local rotation, whereas the engine's rotation combines it with
        /// the rotations of all parents.
        /// </summary>
        public Quaternion rotation
        {
            get => localRotationValue;
            set => localRotationValue = value;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Transform parent => parentRef;

        public Transform root => parentRef is null ? this : parentRef.root;

        public int childCount => Children.Count;

        public Transform GetChild(int index)
        {
            return Children[index];
        }

        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                current = current.Children.Find(c => c.name == part);
                if (current is null)
                {
                    return null;
                }
            }
            return current;
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Link(p);
            if (worldPositionStays)
            {
                position = world;
            }
            gameObject.UpdateLive();
        }

        // Moves this transform under p (or to the end of the scene's roots) without lifecycle calls.
        internal void Link(Transform p)
        {
            if (parentRef is not null)
            {
                parentRef.Children.Remove(this);
            }
            parentRef = p;
            if (p is null)
            {
                EngineHost.MoveToEnd(gameObject);
            }
            else
            {
                p.Children.Add(this);
            }
        }

        public void SetAsLastSibling()
        {
            Link(parentRef);
        }

        /// <summary>
        /// Only the world position is added here; the engine also applies this transform's rotation
        /// and scale to the point.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            return position + point;
        }

        internal void TakePlaceOf(Transform old)
        {
            parentRef = old.parentRef;
            Children = old.Children;
            localPositionValue = old.localPositionValue;
            localRotationValue = old.localRotationValue;
            localScaleValue = old.localScaleValue;
            foreach (Transform child in Children)
            {
                child.parentRef = this;
            }
            if (parentRef is not null)
            {
                parentRef.Children[parentRef.Children.IndexOf(old)] = this;
            }
            old.isDestroyed = true;
        }
    }
}
