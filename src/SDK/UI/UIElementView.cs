using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// A part of a view built on one of its children (no component of its own): its AutoUIInject
    /// members are filled from that child, and a click on the child goes to the given delegate.
    /// </summary>
    public class UIElementView : IAutoInjectUI
    {
        public Transform Transform { get; private set; }

        public UIElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
        {
            Transform = elementViewTransform;
            AutoInjectUI.Inject(this, elementViewTransform);
            if (onClickDelegate != null)
            {
                EventTriggerListener.Get(elementViewTransform.gameObject).OnClickDelegate = onClickDelegate;
            }
        }
    }
}
