/*
 * Stand-in for Unity's scene manager (not Unity). Scenes are registered by name with a method
 * that builds them (Engine.RegisterScene); loads and unloads happen at the end of the frame.
 */
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name { get { return data == null ? null : data.name; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { data = Engine.activeScene }; }

        // A single load replaces every loaded scene; objects kept with DontDestroyOnLoad stay.
        public static void LoadScene(string sceneName) { Engine.QueueLoad(sceneName, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            return Engine.QueueLoad(sceneName, mode == LoadSceneMode.Additive);
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return Engine.QueueUnload(scene.data); }
    }
}
