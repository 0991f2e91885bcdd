// Stand-in for UnityEngine.UI (plain, for running the game without Unity): Graphic, Text, Image, RawImage and GraphicRaycaster (values are stored, nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _raycastTarget = true;

        public virtual Color color
        {
            get => _color;
            set => _color = value;
        }

        public virtual bool raycastTarget
        {
            get => _raycastTarget;
            set => _raycastTarget = value;
        }

        /// <summary>
        /// Throws when the transform is no RectTransform; Unity returns null instead.
        /// </summary>
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = "";
        [SerializeField] private int _fontSize = 14;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public int fontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple = 0,
            Sliced = 1,
            Tiled = 2,
            Filled = 3,
        }

        [SerializeField] private Sprite _sprite;
        [SerializeField] private Type _type;
        [SerializeField] private float _fillAmount = 1f;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        public Type type
        {
            get => _type;
            set => _type = value;
        }

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            if (_sprite != null && _sprite.rect.width > 0f)
            {
                // Unity also divides by the image's pixels per unit and sets anchorMax to
                // anchorMin; this stub does neither.
                rectTransform.sizeDelta = _sprite.rect.size;
            }
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture _texture;

        public Texture texture
        {
            get => _texture;
            set => _texture = value;
        }
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
