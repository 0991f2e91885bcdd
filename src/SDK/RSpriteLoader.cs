using System;
using com.bribevex.Common;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Puts sprites, named by the sprite table, on images and sprite renderers. A sprite the table
    /// lists is loaded from its atlas folder ("Atlas/Common/Gold"), any other by its name alone.
    /// Resources gives its assets at once, so an async load (isAsync) also finishes within the
    /// call, and the callback, if any, is told whether a sprite was found.
    /// </summary>
    public static class RSpriteLoader
    {
        public static void SetSprite(Image image, SpriteId spriteId, bool isAsync = true, Action<bool> callback = null)
        {
            SetSprite(image, spriteId.ToString(), isAsync, callback);
        }

        public static void SetSprite(Image image, string spriteName, bool isAsync = true, Action<bool> callback = null)
        {
            var sprite = LoadSprite(spriteName);
            if (image != null)
            {
                image.sprite = sprite;
            }
            if (callback != null)
            {
                callback(sprite != null);
            }
        }

        public static void SetSpriteRenderer(SpriteRenderer spriteRenderer, SpriteId spriteId, bool isAsync = true, Action<bool> callback = null)
        {
            SetSpriteRenderer(spriteRenderer, spriteId.ToString(), isAsync, callback);
        }

        public static void SetSpriteRenderer(SpriteRenderer spriteRenderer, string spriteName, bool isAsync = true, Action<bool> callback = null)
        {
            var sprite = LoadSprite(spriteName);
            if (spriteRenderer != null)
            {
                spriteRenderer.sprite = sprite;
            }
            if (callback != null)
            {
                callback(sprite != null);
            }
        }

        /// <summary>The sprite of the name (null when there is none).</summary>
        public static Sprite LoadSprite(string spriteName)
        {
            if (string.IsNullOrEmpty(spriteName))
            {
                return null;
            }
            return Resources.Load<Sprite>(GetResourcePath(spriteName));
        }

        private static string GetResourcePath(string spriteName)
        {
            int id;
            if (TableTemplateSprite.SpriteNameIds.TryGetValue(spriteName, out id))
            {
                var row = ManagerMediator.DataManager.GetTableData<TableTemplateSprite>(id);
                if (row != null && !string.IsNullOrEmpty(row.AtlasResourcePath))
                {
                    return PathUtils.CombinePath(row.AtlasResourcePath, spriteName);
                }
            }
            return spriteName;
        }
    }
}
