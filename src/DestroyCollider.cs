/*
 * On any 2D trigger entry, it fades every SpriteRenderer under the entering object to transparent
 * over 0.2 seconds with DOTween. Destroy removes this collider's own GameObject.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;


public class DestroyCollider : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D other)
    {
        var childs = other.transform.GetComponentsInChildren<SpriteRenderer>();
        foreach (var child in childs)
        {
            child.DOFade(0, 0.2f);
        }

    }

    public void Destroy()
    {
        
        Destroy(gameObject);
    }
}
