using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads one asset of AssetType from Resources and keeps it until released. A path may name
    /// the file with its extension ("Prefabs/Game3D/Cat1.prefab"); Resources paths have none.
    /// </summary>
    public abstract class AbstractResourceLoader
    {
        public string Path { get; private set; }

        public Object ResultObject { get; protected set; }

        public bool IsSuccess
        {
            get { return ResultObject != null; }
        }

        protected virtual Type AssetType
        {
            get { return typeof(Object); }
        }

        /// <summary>Loads the asset of path (null when there is none) and keeps it as the result.</summary>
        protected internal void LoadAsset(string path)
        {
            Path = path;
            ResultObject = Resources.Load(ToResourcePath(path), AssetType);
        }

        /// <summary>Forgets what was loaded.</summary>
        public virtual void Release()
        {
            ResultObject = null;
        }

        /// <summary>Releases the loader, if any, and clears the reference to it.</summary>
        public static void Release<T>(ref T loader) where T : AbstractResourceLoader
        {
            if (loader != null)
            {
                loader.Release();
                loader = null;
            }
        }

        /// <summary>"Prefabs/Game3D/Cat1.prefab" gives "Prefabs/Game3D/Cat1".</summary>
        public static string ToResourcePath(string path)
        {
            int dot = path.LastIndexOf('.');
            return dot > path.LastIndexOf('/') ? path.Substring(0, dot) : path;
        }
    }
}
