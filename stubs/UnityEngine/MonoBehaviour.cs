// Stand-in for the Unity engine's MonoBehaviour: a script component. Its lifecycle methods (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy, OnApplicationFocus/Pause) are found by name as the engine does, and it
// runs coroutines and Invoke timers on the stand-in clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private const BindingFlags AnyInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        private static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new();
        private static readonly List<(MonoBehaviour owner, MethodInfo method, double due, int frame)> invokes = new();

        [NonSerialized] internal bool started;
        [NonSerialized] internal bool startQueued;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // Only a parameterless method is looked up here, whereas Unity's string overload also
            // takes an optional value argument for a coroutine that has one parameter.
            MethodInfo method = FindMethod(GetType(), methodName, Type.EmptyTypes);
            return StartCoroutine((IEnumerator)Call(method, null), methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine is null)
            {
                return null;
            }
            if (!gameObject.IsLive)
            {
                Debug.LogError("Coroutine not started: '" + name + "' is inactive.");
                return null;
            }
            return Coroutine.Start(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            StopWhere(c => ReferenceEquals(c.Routine, routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            StopWhere(c => ReferenceEquals(c, routine));
        }

        public void StopCoroutine(string methodName)
        {
            StopWhere(c => c.MethodName == methodName);
        }

        public void StopAllCoroutines()
        {
            StopWhere(c => true);
        }

        private void StopWhere(Func<Coroutine, bool> match)
        {
            foreach (Coroutine c in Coroutine.Running.Where(c => ReferenceEquals(c.Owner, this) && match(c)).ToArray())
            {
                c.Stop();
            }
        }

        public void Invoke(string methodName, float time)
        {
            // If the type has no parameterless method of that name, a null method is still queued,
            // and when it comes due the failed call is logged as an exception, whereas Unity logs
            // that the method couldn't be called.
            invokes.Add((this, FindMethod(GetType(), methodName, Type.EmptyTypes), Time.Exact + time, Time.frameCount));
        }

        internal static void RunInvokes()
        {
            foreach (var entry in invokes.ToArray())
            {
                if (entry.owner.isDestroyed)
                {
                    invokes.Remove(entry);
                }
                else if (Time.Exact >= entry.due && Time.frameCount > entry.frame)
                {
                    invokes.Remove(entry);
                    entry.owner.Call(entry.method, null);
                }
            }
        }

        internal static void ClearInvokes()
        {
            invokes.Clear();
        }

        internal override void Awoken()
        {
            Send("Awake");
        }

        internal override void Enabled()
        {
            Send("OnEnable");
            if (!started && !startQueued && enabledState)
            {
                startQueued = true;
                EngineHost.PendingStarts.Add(this);
            }
        }

        internal override void Disabled()
        {
            Send("OnDisable");
        }

        internal override void ObjectDeactivated()
        {
            Deactivate();
            StopAllCoroutines();
        }

        internal override void Teardown()
        {
            Deactivate();
            StopAllCoroutines();
            if (awoken)
            {
                Send("OnDestroy");
            }
            isDestroyed = true;
            EngineHost.Behaviours.Remove(this);
        }

        internal void RunStart()
        {
            started = true;
            MethodInfo method = FindMethod(GetType(), "Start", Type.EmptyTypes);
            if (method is not null && Call(method, null) is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }

        internal void Send(string message)
        {
            MethodInfo method = FindMethod(GetType(), message, Type.EmptyTypes);
            if (method is not null)
            {
                Call(method, null);
            }
        }

        internal void Send(string message, bool value)
        {
            MethodInfo method = FindMethod(GetType(), message, new[] { typeof(bool) });
            if (method is not null)
            {
                Call(method, new object[] { value });
            }
        }

        // As in the engine, an exception in a script method is logged and the frame goes on.
        internal object Call(MethodInfo method, object[] args)
        {
            object result = null;
            MainThreadScheduler.Run(() =>
            {
                try
                {
                    result = method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
            return result;
        }

        // The most derived declaration of the method, of any visibility, below MonoBehaviour.
        internal static MethodInfo FindMethod(Type type, string name, Type[] parameters)
        {
            var key = (type, name, parameters.Length);
            if (!methodCache.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; found is null && t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = t.GetMethod(name, AnyInstance, null, parameters, null);
                }
                methodCache[key] = found;
            }
            return found;
        }
    }
}
