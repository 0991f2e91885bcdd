using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// RectTransform shortcuts the views call.
    /// </summary>
    public static class RectTransformHelper
    {
        /// <summary>A progress bar: the rect's width is fullWidth times current / max (0 to 1).</summary>
        public static void SetProgress(RectTransform rectTransform, float current, float max, float fullWidth)
        {
            var ratio = max > 0 ? Mathf.Clamp01(current / max) : 0f;
            var size = rectTransform.sizeDelta;
            size.x = fullWidth * ratio;
            rectTransform.sizeDelta = size;
        }

        /// <summary>Greys out (or restores) every image on the rect and under it.</summary>
        public static void MakeGrey(RectTransform rectTransform, bool isGrey)
        {
            MakeGrey((Transform)rectTransform, isGrey);
        }

        private static void MakeGrey(Transform node, bool isGrey)
        {
            Image image;
            if (node.TryGetComponent(out image))
            {
                image.MakeGrey(isGrey);
            }
            for (var i = 0; i < node.childCount; i++)
            {
                MakeGrey(node.GetChild(i), isGrey);
            }
        }
    }
}
