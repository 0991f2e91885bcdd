using System;
using com.bribevex.Common;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads a prefab and makes one copy of it under a parent; releasing the loader destroys the
    /// copy.
    /// </summary>
    public class RInstancePrefabLoader : AbstractResourceLoader
    {
        public GameObject Instance { get; private set; }

        protected override Type AssetType
        {
            get { return typeof(GameObject); }
        }

        /// <summary>
        /// Copies the prefab of path under parent (named as the prefab), active or not as
        /// isActive says, and calls back with whether it was found and the copy. isKeepAsset is
        /// accepted for the callers: Resources keeps every loaded asset alike.
        /// </summary>
        public static RInstancePrefabLoader Load(string path, bool isActive, Transform parent, Action<bool, Object> callback = null,
            bool isKeepAsset = false)
        {
            var loader = new RInstancePrefabLoader();
            loader.LoadAsset(path);
            var prefab = loader.ResultObject as GameObject;
            if (prefab != null)
            {
                loader.Instance = prefab.Instantiate(parent);
                loader.Instance.name = prefab.name;
                loader.Instance.SetActiveSilent(isActive);
            }
            if (callback != null)
            {
                callback(loader.Instance != null, loader.Instance);
            }
            return loader;
        }

        public override void Release()
        {
            Instance.Destroy();
            Instance = null;
            base.Release();
        }
    }
}
