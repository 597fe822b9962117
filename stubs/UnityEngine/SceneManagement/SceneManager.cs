// Stand-in for the Unity engine's SceneManager: a load asked for is recorded at once as the active scene and happens
// at the start of the next frame: the objects not kept by DontDestroyOnLoad are destroyed, the builder the host
// registered for that name runs, and sceneLoaded is raised.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        private static readonly List<(Scene scene, LoadSceneMode mode, AsyncOperation operation)> requested = new();
        private static Scene activeScene = new Scene("");

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return activeScene;
        }

        public static void LoadScene(string sceneName)
        {
            LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var operation = new AsyncOperation();
            activeScene = new Scene(sceneName);
            requested.Add((activeScene, mode, operation));
            return operation;
        }

        internal static void LoadRequested()
        {
            while (requested.Count > 0)
            {
                var (scene, mode, operation) = requested[0];
                requested.RemoveAt(0);
                EngineHost.DestroySceneObjects();
                if (EngineHost.Scenes.TryGetValue(scene.name, out Action builder))
                {
                    builder();
                }
                operation.isDone = true;
                foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded?.GetInvocationList() ?? Array.Empty<Delegate>())
                {
                    try
                    {
                        handler(scene, mode);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        internal static void Reset()
        {
            requested.Clear();
            activeScene = new Scene("");
            sceneLoaded = null;
        }
    }
}
