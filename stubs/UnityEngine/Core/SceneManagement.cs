// Stand-in for Unity's SceneManagement (UnityEngine.SceneManagement): scene loading through the host's scene table.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string sceneName;
        public string name { get { return sceneName; } }
        public int buildIndex { get { return Engine.SceneNames.IndexOf(sceneName); } }
        public bool isLoaded { get { return sceneName == Engine.CurrentScene; } }
        public bool IsValid() { return sceneName != null; }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return 1; } }
        public static int sceneCountInBuildSettings { get { return Engine.SceneNames.Count; } }
        public static Scene GetActiveScene() { return new Scene { sceneName = Engine.CurrentScene }; }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static void LoadScene(int sceneBuildIndex) { Engine.LoadScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return Engine.LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Engine.LoadScene(sceneBuildIndex); }
    }
}
