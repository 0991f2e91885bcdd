// Stand-in for UnityEngine.UI (plain, for running the game without Unity): Selectable, Button, Toggle, Slider and InputField.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Takes pointer down/up itself (so they do not bubble to its parents), like Unity's.</summary>
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [SerializeField] private bool _interactable = true;

        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        /// <summary>Interactable, and no parent CanvasGroup turns interaction off.</summary>
        public virtual bool IsInteractable()
        {
            if (!_interactable)
            {
                return false;
            }
            // Every ancestor group counts here; Unity stops at a CanvasGroup that has
            // ignoreParentGroups set.
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponentHere(typeof(CanvasGroup)) is CanvasGroup group && group.enabled && !group.interactable)
                {
                    return false;
                }
            }
            return true;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Unity selects only on the left button and when EventSystem.current is not null; this
            // stub selects on any button.
            if (IsActive() && IsInteractable())
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => _onClick;
            set => _onClick = value;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                _onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    _onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                isOn = !isOn;
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        public float minValue
        {
            get => _minValue;
            set
            {
                _minValue = value;
                this.value = _value;
            }
        }

        public float maxValue
        {
            get => _maxValue;
            set
            {
                _maxValue = value;
                this.value = _value;
            }
        }

        /// <summary>Clamped to [minValue, maxValue]; a change calls onValueChanged.</summary>
        public virtual float value
        {
            get => _value;
            set
            {
                // Unlike Unity, which clamps with minValue and maxValue as given, the bounds are
                // ordered first: min 1, max 0 and 0.5 give 0.5 here, 1 in Unity.
                float v = Mathf.Clamp(value, Math.Min(_minValue, _maxValue), Math.Max(_minValue, _maxValue));
                if (v != _value)
                {
                    _value = v;
                    _onValueChanged.Invoke(v);
                }
            }
        }

    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string _text = "";
        [SerializeField] private SubmitEvent _onEndEdit = new SubmitEvent();
        [SerializeField] private OnChangeEvent _onValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit
        {
            get => _onEndEdit;
            set => _onEndEdit = value;
        }

        public OnChangeEvent onValueChanged
        {
            get => _onValueChanged;
            set => _onValueChanged = value;
        }

        /// <summary>Setting the text calls onValueChanged when it changes.</summary>
        public string text
        {
            get => _text;
            set
            {
                // Unity also strips null characters, drops newlines and tabs in single-line
                // fields, and applies the character limit and validation; nothing is filtered
                // here.
                value = value ?? "";
                if (value != _text)
                {
                    _text = value;
                    _onValueChanged.Invoke(value);
                }
            }
        }
    }
}
