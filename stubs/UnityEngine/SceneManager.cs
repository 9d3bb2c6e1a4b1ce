// Stand-in for the Unity engine: scene loading. A load happens at the end of the frame (for
// LoadSceneAsync, of the next frame, one load per call): every object not kept by
// DontDestroyOnLoad is destroyed and the builder the host registered for the scene's name
// (Host.sceneBuilders) creates it.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        internal static string activeName = "";

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeName };
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Host.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Host.RequestSceneAsync(sceneName);
        }
    }
}
