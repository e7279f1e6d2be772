// Stand-in for the engine's scene management: a build list of scenes that the start builds in code.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);

        /// Done at the end of the frame: the old scene's objects are destroyed and the new one is built.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);

        public static Scene GetActiveScene() => Engine.loadedScene < 0 ? new Scene { buildIndex = -1 } :
            new Scene { name = Engine.scenes[Engine.loadedScene].name, buildIndex = Engine.loadedScene };

        /// Finds only a loaded scene; any other gives build index -1.
        public static Scene GetSceneByName(string name) =>
            GetActiveScene().name == name ? GetActiveScene() : new Scene { buildIndex = -1 };
    }

    public static class SceneUtility
    {
        public static int GetBuildIndexByScenePath(string scenePath) =>
            Engine.scenes.FindIndex(s => s.name == System.IO.Path.GetFileNameWithoutExtension(scenePath));
    }
}
