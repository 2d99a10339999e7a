// Stand-in for UnityEngine.SceneManagement.SceneManager: no scene files exist. Loading a scene ends the
// old scene's objects at once, except those kept with DontDestroyOnLoad, and raises sceneLoaded; the
// scene's own scripts are put in place by the host.
using System;

namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        private static Scene s_ActiveScene;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene()
        {
            return s_ActiveScene;
        }

        public static void LoadScene(string sceneName)
        {
            Debug.Log("SceneManager.LoadScene: " + sceneName);
            EngineWorld.UnloadScene();
            s_ActiveScene = new Scene { name = sceneName };
            Action<Scene, LoadSceneMode> handler = sceneLoaded;
            if (handler != null)
            {
                handler(s_ActiveScene, LoadSceneMode.Single);
            }
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            s_ActiveScene = new Scene();
        }
    }
}
