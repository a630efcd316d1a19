// Stand-in for Unity's scene manager (part of the plain engine stand-in, see README.md): the active
// scene's name and build index; LoadScene clears the scene's objects at the end of the frame and
// makes the named scene active, building it with what the host registered under that name.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => Engine.activeScene;

        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);

        public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.LoadScene(sceneName);

        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(Engine.sceneNames[sceneBuildIndex]);
    }
}
