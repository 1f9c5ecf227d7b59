// Stand-in for Unity's scene loading: scenes are built by code the host registers under their names.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        public static void Register(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            // The operation is only queued, with progress 0, and nothing is built here. Unity
            // starts loading the scene in the background at once.
            AsyncOperation op = new AsyncOperation(sceneName);
            pending.Add(op);
            return op;
        }

        internal static void Build(string sceneName)
        {
            scenes[sceneName]();
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;

        internal AsyncOperation(string sceneName)
        {
            this.sceneName = sceneName;
            allowSceneActivation = true;
        }

        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; }
    }
}
