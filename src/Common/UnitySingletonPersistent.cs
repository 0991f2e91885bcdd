using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// A MonoBehaviour made on first use on a GameObject of its own that lives for the whole
    /// program.
    /// </summary>
    public class UnitySingletonPersistent<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_Instance;

        public static T Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    s_Instance = go.AddComponent<T>();
                }
                return s_Instance;
            }
        }
    }
}
