// Stand-in for UnityEngine (plain, for running the game without Unity): Canvas and CanvasGroup (values are stored, nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        [SerializeField] private int _sortingOrder;
        [SerializeField] private bool _overrideSorting;
        [SerializeField] private string _sortingLayerName = "Default";

        public int sortingOrder
        {
            get => _sortingOrder;
            set => _sortingOrder = value;
        }

        public bool overrideSorting
        {
            get => _overrideSorting;
            set => _overrideSorting = value;
        }

        public string sortingLayerName
        {
            get => _sortingLayerName;
            set => _sortingLayerName = value ?? "Default";
        }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float _alpha = 1f;
        [SerializeField] private bool _interactable = true;
        [SerializeField] private bool _blocksRaycasts = true;

        public float alpha
        {
            get => _alpha;
            set => _alpha = Mathf.Clamp01(value);
        }

        public bool interactable
        {
            get => _interactable;
            set => _interactable = value;
        }

        public bool blocksRaycasts
        {
            get => _blocksRaycasts;
            set => _blocksRaycasts = value;
        }
    }
}
