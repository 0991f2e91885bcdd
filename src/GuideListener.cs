/*
 * Lifts this object above the surrounding UI while the guide step with a matching id is shown, by
 * giving the object its own sorting Canvas. The same signal with needRev set removes that Canvas
 * again. The listener is registered on the shared guide signal in Start and removed in OnDestroy,
 * so it only receives signals while the object exists.
 */
using UnityEngine;
using com.bribevex.Common;
using UnityEngine.UI;
using com.bribevex.Context.Game.Idiom;

public class GuideListener : MonoBehaviour {

    /// <summary>
    /// Signals whose id differs from this value are ignored, so several listeners can share one
    /// signal and each reacts to its own step.
    /// </summary>
    public int guideId = 1;
	// Use this for initialization
	void Start () {
        Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.AddListener(GuideUIChangeHandler);
    }

    public void GuideUIChangeHandler(int id,bool needRev=false)
    {
        if (id != guideId)
        {
            return;
        }
        Canvas canvas;
        TryGetComponent<Canvas>(out canvas);
        GraphicRaycaster raycaster;
        TryGetComponent<GraphicRaycaster>(out raycaster);
        if (!needRev)
        {
            // A GraphicRaycaster is added only together with a new Canvas. If a Canvas is already
            // present, no raycaster is added, even if one is missing.
            if (canvas == null)
            {
                canvas = gameObject.AddComponent<Canvas>();

                raycaster = gameObject.AddComponent<GraphicRaycaster>();
            }
            if (id == guideId)
            {
                canvas.overrideSorting = true;
                canvas.sortingLayerName = SortingLayerType.DefaultPlus1.ToString();
                canvas.sortingOrder = 0;
            }
        }
        else
        {
            // The raycaster is removed before the Canvas because GraphicRaycaster requires a
            // Canvas on the same object.
            if (raycaster != null)
            {
                Destroy(raycaster);
            }
            if (canvas != null)
            {
                Destroy(canvas);
            }
        }
    }

    private void OnDestroy()
    {
        Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.RemoveListener(GuideUIChangeHandler);
    }
}
