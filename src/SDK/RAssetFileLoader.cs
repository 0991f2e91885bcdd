using System;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads one asset of type T, e.g. a prefab to copy later.
    /// </summary>
    public class RAssetFileLoader<T> : AbstractResourceLoader where T : Object
    {
        protected override Type AssetType
        {
            get { return typeof(T); }
        }

        /// <summary>
        /// Loads the asset and calls back with whether it was found and the asset. isKeepAsset
        /// is accepted for the callers: Resources keeps every loaded asset alike.
        /// </summary>
        public static RAssetFileLoader<T> Load(string path, Action<bool, Object> callback = null, bool isKeepAsset = false,
            LoaderMode loaderMode = LoaderMode.Async)
        {
            var loader = new RAssetFileLoader<T>();
            loader.LoadAsset(path);
            if (callback != null)
            {
                callback(loader.IsSuccess, loader.ResultObject);
            }
            return loader;
        }
    }
}
