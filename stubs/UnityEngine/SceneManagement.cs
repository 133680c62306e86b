// Stand-in for Unity's scene loading: scenes are builders registered by name by the host. Loading destroys
// every object not kept with DontDestroyOnLoad, then runs the builder; an async load rises over a few
// frames first.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<AsyncOperation> pending = new List<AsyncOperation>();

        /// <summary>The host registers the code that builds a scene's objects.</summary>
        public static void AddSceneBuilder(string sceneName, Action build) => builders[sceneName] = build;

        /// <summary>Loads at the end of the current frame.</summary>
        public static void LoadScene(string sceneName) => pending.Add(new AsyncOperation(sceneName) { progress = 0.9f });

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation(sceneName);
            pending.Add(op);
            return op;
        }

        internal static void Tick()
        {
            foreach (var op in pending.ToArray())
            {
                if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); continue; }
                pending.Remove(op);
                if (!builders.TryGetValue(op.scene, out var build))
                {
                    Debug.LogError("Scene '" + op.scene + "' couldn't be loaded: no builder is registered");
                    continue;
                }
                Engine.LoadNow(op.scene, build);
                op.progress = 1;
                op.isDone = true;
            }
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string scene;
        internal AsyncOperation(string scene) { this.scene = scene; }
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
