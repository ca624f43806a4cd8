// Stand-in for Unity's SceneManager: scenes are the builders the host registered; a load happens at the end of the frame (Host).
namespace UnityEngine.Events
{
    /// <summary>
    /// Loads are queued with the host, which later sets the active scene and raises sceneLoaded;
    /// scenes compare equal by handle alone.
    /// </summary>
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    using UnityEngine.Events;

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal string m_Name;
        internal int m_BuildIndex;

        public string name => m_Name;
        public int buildIndex => m_BuildIndex;

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.handle == rhs.handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.handle != rhs.handle;
        public override bool Equals(object other) => other is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) => Host.QueueLoad(Host.FindScene(sceneName, -1), null);
        public static void LoadScene(int sceneBuildIndex) => Host.QueueLoad(Host.FindScene(null, sceneBuildIndex), null);

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Host.QueueLoad(Host.FindScene(sceneName, -1), op);
            return op;
        }

        public static Scene GetActiveScene() => Host.activeScene;

        // Only a loaded scene is found; otherwise an invalid scene.
        public static Scene GetSceneByName(string name) => Host.activeScene.m_Name == name ? Host.activeScene : default;

        internal static void RaiseSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
        internal static void Reset() { sceneLoaded = null; }
    }
}
