// Stand-in for UnityEngine.SceneManagement (the Unity engine's scenes): only the active scene's name is kept.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        private readonly string m_name;

        internal Scene(string name)
        {
            m_name = name;
        }

        public string name { get { return m_name; } }
    }

    /// <summary>
    /// Loading a scene only records its name as the active one (starts as "Init"); nothing is loaded or
    /// destroyed.
    /// </summary>
    public static class SceneManager
    {
        internal static string s_activeSceneName = "Init";

        public static Scene GetActiveScene()
        {
            return new Scene(s_activeSceneName);
        }

        public static void LoadScene(string sceneName)
        {
            s_activeSceneName = sceneName;
        }

        public static void LoadSceneAsync(string sceneName)
        {
            s_activeSceneName = sceneName;
        }
    }
}
