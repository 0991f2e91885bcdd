using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Image shortcuts the views call.
    /// </summary>
    public static class ImageHelper
    {
        public static readonly Color GreyColor = new Color(0.5f, 0.5f, 0.5f, 1f);

        /// <summary>Shows the image greyed out (a locked or used item), or back in its own colours.</summary>
        public static void MakeGrey(this Image image, bool isGrey = true)
        {
            if (image == null)
            {
                return;
            }
            var color = isGrey ? GreyColor : Color.white;
            color.a = image.color.a;
            image.color = color;
        }

        public static void SetSprite(this Image image, string spriteName)
        {
            RSpriteLoader.SetSprite(image, spriteName);
        }

        public static void SetSprite(this Image image, SpriteId spriteId)
        {
            RSpriteLoader.SetSprite(image, spriteId);
        }
    }
}
