// Stand-in for Unity's scene manager (UnityEngine.SceneManagement): loads the scenes the host
// registered with EngineHost.AddScene, by build index or name, in the next frame.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// Holds only a name, so two Scene values with the same name are Equal; Unity's Scene compares
    /// by an internal handle instead.
    /// </summary>
    public struct Scene
    {
        public string name { get; set; }
    }

    public static class SceneManager
    {
        public static int sceneCount
        {
            get { return EngineHost.loaded.Count; }
        }

        public static Scene GetSceneAt(int index)
        {
            return new Scene { name = EngineHost.loaded[index] };
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadScene(EngineHost.sceneNames[sceneBuildIndex], mode);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            EngineHost.Queue(() => EngineHost.LoadNow(sceneName, mode), 0.9f);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return LoadSceneAsync(EngineHost.sceneNames[sceneBuildIndex], mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return EngineHost.Queue(() => EngineHost.LoadNow(sceneName, mode), 0);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return EngineHost.Queue(() => EngineHost.UnloadNow(sceneName), 0.9f);
        }
    }
}
