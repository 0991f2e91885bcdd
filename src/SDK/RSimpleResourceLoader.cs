using System;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads an asset with the loader TLoader, which decides what kind of asset it reads, and
    /// hands it on as a TAsset.
    /// </summary>
    public static class RSimpleResourceLoader<TLoader, TAsset>
        where TLoader : AbstractResourceLoader, new()
        where TAsset : Object
    {
        /// <summary>
        /// Loads the asset and calls back with whether it was found and the asset. isKeepAsset
        /// is accepted for the callers: Resources keeps every loaded asset alike.
        /// </summary>
        public static TLoader Load(string path, Action<bool, TAsset> callback = null, bool isKeepAsset = false)
        {
            var loader = new TLoader();
            loader.LoadAsset(path);
            var asset = loader.ResultObject as TAsset;
            if (callback != null)
            {
                callback(asset != null, asset);
            }
            return loader;
        }
    }
}
