// Stand-in for UnityEngine.SceneManagement (plain, for running the game without Unity): one scene; LoadScene records the call.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene _active = new Scene { name = "Main" };

        /// <summary>The scenes asked for by LoadScene, in order (no scene is really loaded).</summary>
        public static List<string> LoadedScenes { get; } = new List<string>();

        public static Scene GetActiveScene() => _active;

        public static void LoadScene(string sceneName)
        {
            LoadedScenes.Add(sceneName);
            _active = new Scene { name = sceneName };
        }

        internal static void Reset()
        {
            LoadedScenes.Clear();
            _active = new Scene { name = "Main" };
        }
    }
}
