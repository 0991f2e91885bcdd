/*
 * Makes a UI element shrink while it is pressed. On Start it hooks the pointer-down and pointer-up
 * callbacks of the attached EventTriggerListener. These set the RectTransform's x and y scale to
 * scale on press and to Endscale on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using com.bribevex.SDK.UI;

[RequireComponent(typeof(EventTriggerListener))]
[RequireComponent(typeof(Image))]
public class ButtonScaleHelper : MonoBehaviour {
    public float scale = 0.8f;
    public float Endscale = 0.9f;

    private EventTriggerListener trriger;
    private RectTransform rectTran;

    void Start() {
        trriger = this.GetComponent<EventTriggerListener>();
        rectTran = this.GetComponent<RectTransform>();

        // Plain assignment replaces any down and up handlers set earlier. z stays at 1, so only
        // the 2D size changes.
        trriger.OnDownDelegate = delegate (GameObject go, PointerEventData evt) {
            rectTran.localScale = new Vector3(scale, scale, 1f);
        };

        trriger.OnUpDelegate = delegate (GameObject go, PointerEventData evt) {
            rectTran.localScale = new Vector3(Endscale, Endscale, 1f);
        };
    }
}
