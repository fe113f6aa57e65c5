// Stand-in for the Unity engine (headless): asynchronous scene loading.
namespace UnityEngine
{
    // Advances at the end of each frame (0.3, 0.6, 0.9); on the fourth the scene is loaded and isDone turns true.
    public class AsyncOperation : YieldInstruction
    {
        internal readonly string sceneName;
        internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public static class SceneManager
    {
        // Only Single loads: the old scene's objects are destroyed, then the host's builder for that name runs.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!EngineHost.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            var op = new AsyncOperation(sceneName);
            EngineHost.QueueLoad(op);
            return op;
        }
    }
}
