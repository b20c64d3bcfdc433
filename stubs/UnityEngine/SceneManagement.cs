// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes hold no content here).
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single
    }

    public struct Scene
    {
        internal Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public static class SceneManager
    {
        internal const string k_FirstScene = "MainTitle";
        private static Scene s_Active = new Scene(k_FirstScene);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        // Single mode: the old scene's objects go at once, except those kept by DontDestroyOnLoad.
        public static void LoadScene(string sceneName)
        {
            World.UnloadScene();
            Scene previous = s_Active;
            s_Active = new Scene(sceneName);
            // The delegates are copied first, so a handler may unsubscribe itself.
            activeSceneChanged?.Invoke(previous, s_Active);
            sceneLoaded?.Invoke(s_Active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            activeSceneChanged = null;
            s_Active = new Scene(k_FirstScene);
        }
    }
}
