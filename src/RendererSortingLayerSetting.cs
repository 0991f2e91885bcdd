/*
 * Moves every SpriteRenderer, MeshRenderer and ParticleSystemRenderer under this object onto the
 * sorting layer of the nearest parent Canvas. Each renderer's order is set from the Canvas order
 * plus the SortingOrder offset, so 3D and sprite effects draw in step with that UI. Start applies
 * this once using the inspector value. Callers can run SetSortingOrder again with a new offset
 * after they reparent the object or add renderers.
 */
using UnityEngine;
using System.Collections.Generic;

public class RendererSortingLayerSetting : MonoBehaviour
{
    private List<object> renderers = new List<object>();
    private string DefaultSortingLayerName = "Default";
    public int SortingOrder;
    private int DefaultSortingOrder;

    // Use this for initialization
    void Start()
    {
        SetSortingOrder();
    }

    /// <summary>
    /// Sets the sorting order.
    /// </summary>
    /// <param name="sortingOrder">Sorting order.</param>
    public void SetSortingOrder(int sortingOrder = 0)
    {
        // Zero means "keep the current SortingOrder", so an offset of zero cannot be set through
        // this argument.
        if (sortingOrder != 0)
        {
            SortingOrder = sortingOrder;
        }
        Canvas canvas = GetComponentInParent<Canvas>();
        // Without a parent Canvas, the layer and base order keep their previous values, which
        // start as "Default" and 0.
        if (canvas != null)
        {
            DefaultSortingLayerName = canvas.sortingLayerName;
            DefaultSortingOrder = canvas.sortingOrder;
        }
        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].sortingLayerName = DefaultSortingLayerName;
            // Sprites are placed one below the offset, meshes one above it and particles two above
            // it. For example, with a Canvas order of 10 and SortingOrder 3, sprites get 12,
            // meshes 14 and particles 15.
            sprites[i].sortingOrder = DefaultSortingOrder + SortingOrder - 1;
        }
        MeshRenderer[] meshs = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < meshs.Length; i++)
        {
            meshs[i].sortingLayerName = DefaultSortingLayerName;
            meshs[i].sortingOrder = DefaultSortingOrder + SortingOrder + 1;
        }
        ParticleSystemRenderer[] particles = GetComponentsInChildren<ParticleSystemRenderer>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].sortingLayerName = DefaultSortingLayerName;
            particles[i].sortingOrder = DefaultSortingOrder + SortingOrder + 2;
        }
    }
}
