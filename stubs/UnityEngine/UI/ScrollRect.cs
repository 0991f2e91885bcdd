// Stand-in for UnityEngine.UI (plain, for running the game without Unity): ScrollRect (a drag moves the content; positions are stored).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform _content;
        [SerializeField] private bool _horizontal = true;
        [SerializeField] private bool _vertical = true;
        [SerializeField] private Vector2 _normalizedPosition;
        [SerializeField] private ScrollRectEvent _onValueChanged = new ScrollRectEvent();
        private Vector2 _velocity;

        public RectTransform content
        {
            get => _content;
            set => _content = value;
        }

        public bool horizontal
        {
            get => _horizontal;
            set => _horizontal = value;
        }

        public bool vertical
        {
            get => _vertical;
            set => _vertical = value;
        }

        public ScrollRectEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public Vector2 velocity
        {
            get => _velocity;
            set => _velocity = value;
        }

        /// <summary>Scroll position from (0, 0) bottom-left to (1, 1) top-right; a change calls onValueChanged.</summary>
        public Vector2 normalizedPosition
        {
            get => _normalizedPosition;
            set
            {
                // Only the stored value changes here; Unity moves the content to match, reads the
                // position back from its bounds, and calls onValueChanged later in LateUpdate
                // rather than here.
                var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v != _normalizedPosition)
                {
                    _normalizedPosition = v;
                    _onValueChanged.Invoke(v);
                }
            }
        }

        public float horizontalNormalizedPosition
        {
            get => _normalizedPosition.x;
            set => normalizedPosition = new Vector2(value, _normalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => _normalizedPosition.y;
            set => normalizedPosition = new Vector2(_normalizedPosition.x, value);
        }

        public virtual void OnBeginDrag(PointerEventData eventData) => _velocity = Vector2.zero;

        /// <summary>Moves the content by the drag's delta along the enabled axes.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (_content == null)
            {
                return;
            }
            // Unity ignores drags by any but the left button and applies movement limits.
            var d = eventData.delta;
            _content.anchoredPosition += new Vector2(_horizontal ? d.x : 0f, _vertical ? d.y : 0f);
            _onValueChanged.Invoke(_normalizedPosition);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
