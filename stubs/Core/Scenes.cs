// Stand-in for the Unity engine: SceneManager over the scenes the host registers.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
        /// Loads at the start of the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Host.IsSceneRegistered(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            Host.pendingScene = sceneName;
        }
        /// Null for an unregistered scene; progress holds at 0.9 until allowSceneActivation.
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (!Host.IsSceneRegistered(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return null; }
            var op = new AsyncOperation { scene = sceneName };
            Host.loads.Add(op);
            return op;
        }
    }
}
