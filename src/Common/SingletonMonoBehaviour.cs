using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// A MonoBehaviour that the scene holds once, reached through Instance. The object registers
    /// itself when it wakes and unregisters when it is destroyed, so Instance is null before the
    /// scene's object exists and after it is gone.
    /// </summary>
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T s_Instance;

        public static T Instance
        {
            get { return s_Instance; }
        }

        protected virtual void Awake()
        {
            s_Instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }
    }
}
