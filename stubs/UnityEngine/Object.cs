// Stand-in for the Unity engine's Object: the base of every engine object, with its name, its "destroyed means null"
// comparison, Instantiate, Destroy, DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        private static int nextInstanceId;

        [NonSerialized] internal bool isDestroyed;
        [NonSerialized] private readonly int instanceId = ++nextInstanceId;
        [NonSerialized] private string objectName = "";

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            return (other is null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return instanceId;
        }

        public static implicit operator bool(Object exists)
        {
            return exists is not null && !exists.isDestroyed;
        }

        // As in the engine, a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !x;
            bool yNull = !y;
            return xNull || yNull ? xNull == yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static GameObject Instantiate(GameObject original)
        {
            return ObjectCopier.Instantiate(original, null, true);
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return ObjectCopier.Instantiate(original, parent, false);
        }

        public static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays)
        {
            return ObjectCopier.Instantiate(original, parent, worldPositionStays);
        }

        /// <summary>
        /// Only a GameObject can be destroyed here and there is no delay argument, unlike Unity's
        /// Destroy, which takes any Object and an optional delay in seconds.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            EngineHost.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go is not null)
            {
                go.transform.root.gameObject.keptOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in EngineHost.GameObjects.ToArray())
            {
                if (go.IsLive)
                {
                    found.AddRange(go.Components.OfType<T>().Where(c => !c.isDestroyed));
                }
            }
            return found.ToArray();
        }
    }
}
