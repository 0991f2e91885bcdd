/*
 * Each time it is enabled, this puts the MeshRenderer of every SkeletonAnimation under the object
 * onto the parent Canvas's sorting layer, one order above the Canvas. This requires a parent
 * Canvas and a MeshRenderer on each skeleton.
 */
using UnityEngine;
using Spine.Unity;

public class SkeletonAnimationSortingLayerSetting: MonoBehaviour {

	// Use this for initialization
	void OnEnable () {
        SkeletonAnimation[] skeletons = GetComponentsInChildren<SkeletonAnimation>();
        Canvas canvas = GetComponentInParent<Canvas>();
        for (int i = 0; i < skeletons.Length; i++)
        {
            skeletons[i].GetComponent<MeshRenderer>().sortingLayerName = canvas.sortingLayerName;
            skeletons[i].GetComponent<MeshRenderer>().sortingOrder = canvas.sortingOrder + 1;
        }
	}
}
