namespace com.bribevex.Common
{
    /// <summary>
    /// One lazily created instance per type.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T s_Instance;

        public static T Instance
        {
            get { return s_Instance ?? (s_Instance = new T()); }
        }
    }
}
