// Stand-in for Unity's scene manager (namespace UnityEngine.SceneManagement), part of the engine
// stand-in: a load switches scenes on the next frame through Host.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Host.scene };

        public static void LoadScene(string sceneName) => Host.pending = sceneName;
    }
}
