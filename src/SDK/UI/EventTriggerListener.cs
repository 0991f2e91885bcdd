using com.bribevex.Common;
using UnityEngine;
using UnityEngine.EventSystems;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Hands the pointer events of its GameObject to delegates: a button's click, press and
    /// release, and the drag of a list item. A delegate left null ignores its event.
    /// </summary>
    public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler,
        IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

        public PointerDelegate OnClickDelegate;
        public PointerDelegate OnDownDelegate;
        public PointerDelegate OnUpDelegate;
        public PointerDelegate OnBeginDragDelegate;
        public PointerDelegate OnDragDelegate;
        public PointerDelegate OnEndDragDelegate;

        /// <summary>The listener of the GameObject, added when it has none.</summary>
        public static EventTriggerListener Get(GameObject go)
        {
            return go.TouchComponent<EventTriggerListener>();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            Raise(OnClickDelegate, eventData);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Raise(OnDownDelegate, eventData);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            Raise(OnUpDelegate, eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            Raise(OnBeginDragDelegate, eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            Raise(OnDragDelegate, eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            Raise(OnEndDragDelegate, eventData);
        }

        private void Raise(PointerDelegate pointerDelegate, PointerEventData eventData)
        {
            if (pointerDelegate != null)
            {
                pointerDelegate(gameObject, eventData);
            }
        }
    }
}
