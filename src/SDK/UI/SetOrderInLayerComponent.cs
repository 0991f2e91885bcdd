using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Draws the renderers under its object (an effect in a screen) just above the canvas it sits
    /// in: same sorting layer, the canvas's order plus Offset.
    /// </summary>
    public class SetOrderInLayerComponent : MonoBehaviour
    {
        public int Offset = 1;

        public void AutoSet()
        {
            var parent = transform.parent;
            var canvas = parent != null ? parent.GetComponentInParent<Canvas>() : null;
            if (canvas != null)
            {
                SetOrder(transform, canvas.sortingLayerName, canvas.sortingOrder + Offset);
            }
        }

        private static void SetOrder(Transform node, string sortingLayerName, int sortingOrder)
        {
            Renderer nodeRenderer;
            if (node.TryGetComponent(out nodeRenderer))
            {
                nodeRenderer.sortingLayerName = sortingLayerName;
                nodeRenderer.sortingOrder = sortingOrder;
            }
            for (var i = 0; i < node.childCount; i++)
            {
                SetOrder(node.GetChild(i), sortingLayerName, sortingOrder);
            }
        }
    }
}
