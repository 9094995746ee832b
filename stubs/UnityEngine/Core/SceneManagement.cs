// Stand-in for Unity's SceneManagement (UnityEngine.SceneManagement): scene loading through the host's scene table.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { sceneName = Engine.CurrentScene }; }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
