using System;
using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Loads a texture; a texture file is read as a Texture2D.
    /// </summary>
    public class RTextureLoader : AbstractResourceLoader
    {
        protected override Type AssetType
        {
            get { return typeof(Texture2D); }
        }
    }

    /// <summary>
    /// Loads a Texture2D.
    /// </summary>
    public class RTexture2DLoader : AbstractResourceLoader
    {
        protected override Type AssetType
        {
            get { return typeof(Texture2D); }
        }
    }
}
