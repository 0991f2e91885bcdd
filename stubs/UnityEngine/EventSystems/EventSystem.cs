// Stand-in for UnityEngine.EventSystems (plain, for running the game without Unity): EventSystem, event data and the pointer handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface IUpdateSelectedHandler : IEventSystemHandler
    {
        void OnUpdateSelected(BaseEventData eventData);
    }

    public class BaseEventData
    {
        /// <summary>
        /// This stub drops the eventSystem argument, unlike Unity, whose BaseEventData keeps it to
        /// reach the current input module and the selected object.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2,
        }

        public PointerEventData(EventSystem eventSystem)
            : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public Vector2 delta { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public InputButton button { get; set; }
    }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    /// <summary>The scene's event system. "Over a game object" is true only while EngineHost.Click delivers a click.</summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Systems = new List<EventSystem>();
        private GameObject _selected;

        /// <summary>The last enabled event system; one is made when the scene has none.</summary>
        public static EventSystem current
        {
            get
            {
                for (int i = Systems.Count - 1; i >= 0; i--)
                {
                    if (Systems[i] != null && Systems[i].isActiveAndEnabled)
                    {
                        return Systems[i];
                    }
                }
                // With no enabled event system, this stub makes one on a new game object, where
                // Unity's current gives null.
                return new GameObject("EventSystem").AddComponent<EventSystem>();
            }
            set
            {
                Systems.Remove(value);
                Systems.Add(value);
            }
        }

        internal static bool PointerOverUI;

        public GameObject currentSelectedGameObject => _selected;

        /// <summary>
        /// This stub only stores the object, unlike Unity, which also sends OnDeselect to the
        /// previous selection and OnSelect to the new one.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) => _selected = selected;

        public bool IsPointerOverGameObject() => PointerOverUI;
        public bool IsPointerOverGameObject(int pointerId) => PointerOverUI;

        private void OnEnable()
        {
            Systems.Remove(this);
            Systems.Add(this);
        }

        private void OnDisable() => Systems.Remove(this);

        internal static void Reset()
        {
            Systems.Clear();
            PointerOverUI = false;
        }
    }
}
