using UnityEngine;
using Spine.Unity;

public class SkeletonAnimationSortingLayerSetting: MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
        // Puts every child Spine skeleton one order above the parent Canvas on each enable. Needs
        // a parent Canvas and a MeshRenderer on each skeleton.
        SkeletonAnimation[] sprites = GetComponentsInChildren<SkeletonAnimation>();
        Canvas c = GetComponentInParent<Canvas>();
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].GetComponent<MeshRenderer>().sortingLayerName = c.sortingLayerName;
            sprites[i].GetComponent<MeshRenderer>().sortingOrder = c.sortingOrder + 1;
        }
	}
}
