/*
 * Each time it is enabled, this puts every SpriteRenderer under the object on the parent Canvas's
 * sorting layer and order. A parent Canvas must exist.
 */
using UnityEngine;

public class SpriteRendererSortingLayerSetting : MonoBehaviour
{
    // Use this for initialization
    void OnEnable()
    {
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        Canvas canvas = GetComponentInParent<Canvas>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sortingLayerName = canvas.sortingLayerName;
            sprites[i].sortingOrder = canvas.sortingOrder;
        }
    }
}
