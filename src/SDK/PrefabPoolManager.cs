using System.Collections.Generic;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Keeps the prefabs it has loaded through Resources, so each path is loaded once. Everything
    /// is loaded when asked for, whatever its priority.
    /// </summary>
    public class PrefabPoolManager
    {
        public enum PrefabPriority
        {
            Low,
            Normal,
            High,
        }

        private readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();

        public GameObject GetPrefab(string path, PrefabPriority priority)
        {
            GameObject prefab;
            if (!_prefabs.TryGetValue(path, out prefab) || prefab == null)
            {
                prefab = Resources.Load<GameObject>(path);
                _prefabs[path] = prefab;
            }
            return prefab;
        }
    }
}
