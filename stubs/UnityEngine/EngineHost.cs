// Stand-in-only driver of the Unity engine stand-in: the host (example, tests) steps frames on the virtual clock, runs
// its own code on the main scheduler, registers scenes and resources, and resets the world between runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> GameObjects = new();
        internal static readonly List<MonoBehaviour> Behaviours = new();
        internal static readonly List<MonoBehaviour> PendingStarts = new();
        internal static readonly Dictionary<string, Action> Scenes = new();
        internal static readonly Dictionary<string, Object> Assets = new();
        private static readonly List<GameObject> pendingDestroys = new();

        public static event Action Resetting;

        public static event Action FrameStepped;

        public static float FrameTime { get; set; } = 1f / 60f;

        public static List<string> LogLines { get; } = new();

        public static void Reset()
        {
            MainThreadScheduler.Run(() =>
            {
                foreach (GameObject go in GameObjects.Where(g => g.transform.parent is null).ToArray())
                {
                    DestroyNow(go);
                }
            });
            GameObjects.Clear();
            Behaviours.Clear();
            PendingStarts.Clear();
            Scenes.Clear();
            Assets.Clear();
            pendingDestroys.Clear();
            Coroutine.Running.Clear();
            MonoBehaviour.ClearInvokes();
            MainThreadScheduler.Clear();
            SceneManager.Reset();
            Time.Reset();
            Random.Reset();
            Application.Reset();
            FrameTime = 1f / 60f;
            LogLines.Clear();
            Resetting?.Invoke();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                MainThreadScheduler.Run(StepFrame);
            }
        }

        // Steps until that much game time has passed (real time while the game is paused by a zero time scale).
        public static void Advance(float seconds)
        {
            double elapsed = 0;
            while (elapsed < seconds - 1e-6)
            {
                Step();
                elapsed += Time.deltaTime > 0f ? Time.deltaTime : Time.unscaledDeltaTime;
            }
        }

        public static void Run(Action action)
        {
            MainThreadScheduler.Run(action);
        }

        public static void RegisterScene(string name, Action builder)
        {
            Scenes[name] = builder;
        }

        // A GameObject registered here becomes an asset, as a prefab is: out of the scene, copied by Instantiate.
        public static void RegisterResource(string path, Object asset)
        {
            Assets[path] = asset;
            if (asset is GameObject go)
            {
                go.isAsset = true;
                MainThreadScheduler.Run(go.UpdateLive);
            }
        }

        public static void SetPersistentDataPath(string path)
        {
            Directory.CreateDirectory(path);
            Application.SetPersistentDataPath(path);
        }

        public static void SetApplicationFocus(bool focus)
        {
            SendToLive("OnApplicationFocus", focus);
        }

        public static void SetApplicationPause(bool pause)
        {
            SendToLive("OnApplicationPause", pause);
        }

        private static void SendToLive(string message, bool value)
        {
            MainThreadScheduler.Run(() =>
            {
                foreach (MonoBehaviour behaviour in Behaviours.ToArray())
                {
                    if (!behaviour.isDestroyed && behaviour.gameObject.IsLive)
                    {
                        behaviour.Send(message, value);
                    }
                }
            });
        }

        private static void StepFrame()
        {
            ProcessDestroys();
            Time.Advance(FrameTime);
            SceneManager.LoadRequested();
            MainThreadScheduler.RunQueued();
            while (PendingStarts.Count > 0)
            {
                MonoBehaviour[] due = PendingStarts.ToArray();
                PendingStarts.Clear();
                foreach (MonoBehaviour behaviour in due)
                {
                    behaviour.startQueued = false;
                    if (!behaviour.isDestroyed && behaviour.enabledState && !behaviour.started)
                    {
                        behaviour.RunStart();
                    }
                }
            }
            RunUpdates("Update");
            Coroutine.RunPhase(false);
            MonoBehaviour.RunInvokes();
            RunUpdates("LateUpdate");
            foreach (Action handler in FrameStepped?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try
                {
                    handler();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            Coroutine.RunPhase(true);
            ProcessDestroys();
        }

        private static void RunUpdates(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours.ToArray())
            {
                if (behaviour.started && behaviour.enabledState && !behaviour.isDestroyed)
                {
                    behaviour.Send(message);
                }
            }
        }

        internal static void MoveToEnd(GameObject go)
        {
            GameObjects.Remove(go);
            GameObjects.Add(go);
        }

        internal static void QueueDestroy(GameObject obj)
        {
            if (obj && !pendingDestroys.Any(o => ReferenceEquals(o, obj)))
            {
                pendingDestroys.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                GameObject[] due = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (GameObject obj in due)
                {
                    DestroyNow(obj);
                }
            }
        }

        // Destroys the scene's objects that DontDestroyOnLoad did not keep.
        internal static void DestroySceneObjects()
        {
            foreach (GameObject go in GameObjects.Where(g => g.transform.parent is null && !g.keptOnLoad && !g.isAsset).ToArray())
            {
                DestroyNow(go);
            }
        }

        // As in the engine: OnDisable through the tree first, then OnDestroy.
        private static void DestroyNow(GameObject go)
        {
            if (!go)
            {
                return;
            }
            GameObject[] tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
            foreach (GameObject node in tree)
            {
                node.destroying = true;
            }
            go.UpdateLive();
            foreach (GameObject node in tree)
            {
                foreach (Component component in node.Components.ToArray())
                {
                    component.Teardown();
                }
            }
            go.transform.parent?.Children.Remove(go.transform);
            foreach (GameObject node in tree)
            {
                node.isDestroyed = true;
                GameObjects.Remove(node);
            }
        }
    }
}
