using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Keeps the renderers and nested override canvases under its object on the sorting layer of
    /// the canvas it sits in, so a screen moved to another layer takes its effects along.
    /// </summary>
    public class AutoSetSortingLayerComponent : MonoBehaviour
    {
        public void AutoReset()
        {
            var parent = transform.parent;
            var canvas = parent != null ? parent.GetComponentInParent<Canvas>() : null;
            if (canvas != null)
            {
                SetSortingLayer(transform, canvas.sortingLayerName);
            }
        }

        /// <summary>Walks the children itself (no component lookup that would make one on a blank prefab).</summary>
        private static void SetSortingLayer(Transform node, string sortingLayerName)
        {
            Renderer nodeRenderer;
            if (node.TryGetComponent(out nodeRenderer))
            {
                nodeRenderer.sortingLayerName = sortingLayerName;
            }
            Canvas nodeCanvas;
            if (node.TryGetComponent(out nodeCanvas) && nodeCanvas.overrideSorting)
            {
                nodeCanvas.sortingLayerName = sortingLayerName;
            }
            for (var i = 0; i < node.childCount; i++)
            {
                SetSortingLayer(node.GetChild(i), sortingLayerName);
            }
        }
    }
}
