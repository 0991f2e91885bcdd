using System.Collections;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// What the program was entered through, and coroutines for code that is no MonoBehaviour.
    /// </summary>
    public static class ContextEntranceUtils
    {
        private static MonoBehaviour s_Runner;

        public static Entrance Entrance { get; set; }

        /// <summary>The root that started the program; it runs the static coroutines.</summary>
        public static MonoBehaviour EntranceRoot { get; set; }

        /// <summary>Set once the main screen is up: the start-up shell may then go.</summary>
        public static bool CanShellDestory { get; set; }

        /// <summary>
        /// Starts the coroutine on EntranceRoot, or, while there is none, on a runner object of its
        /// own that lives for the whole program.
        /// </summary>
        public static Coroutine StaticStartCoroutine(IEnumerator routine)
        {
            if (EntranceRoot != null)
            {
                return EntranceRoot.StartCoroutine(routine);
            }
            if (s_Runner == null)
            {
                var go = new GameObject("ContextEntranceCoroutines");
                Object.DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<CoroutineRunner>();
            }
            return s_Runner.StartCoroutine(routine);
        }

        private class CoroutineRunner : MonoBehaviour
        {
        }
    }
}
