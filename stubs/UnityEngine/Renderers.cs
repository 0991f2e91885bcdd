// Stand-in for UnityEngine (plain, for running the game without Unity): renderers, sprites, textures and particle/line components (values are stored, nothing is drawn).
using System;

namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5,
    }

    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private string _sortingLayerName = "Default";
        [SerializeField] private int _sortingOrder;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public string sortingLayerName
        {
            get => _sortingLayerName;
            set => _sortingLayerName = value ?? "Default";
        }

        public int sortingOrder
        {
            get => _sortingOrder;
            set => _sortingOrder = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _flipX;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }

        public Color color
        {
            get => _color;
            set => _color = value;
        }

        public bool flipX
        {
            get => _flipX;
            set => _flipX = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class ParticleSystemRenderer : Renderer
    {
        [SerializeField] private float _lengthScale = 2f;

        public float lengthScale
        {
            get => _lengthScale;
            set => _lengthScale = value;
        }
    }

    public class LineRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
    }

    public class Sprite : Object
    {
        internal Sprite()
        {
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(rect.width * pivot.x, rect.height * pivot.y), name = texture != null ? texture.name : "" };
    }

    public abstract class Texture : Object
    {
        [SerializeField] private FilterMode _filterMode = FilterMode.Bilinear;

        public abstract int width { get; }
        public abstract int height { get; }

        public FilterMode filterMode
        {
            get => _filterMode;
            set => _filterMode = value;
        }
    }

    /// <summary>A texture that keeps its pixels (bottom row first, like Unity); reads outside it are clear.</summary>
    public class Texture2D : Texture
    {
        private readonly int _width;
        private readonly int _height;
        private readonly Color[] _pixels;

        public Texture2D(int width, int height)
            : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored and only one level of pixels is kept, whereas Unity builds a mip
        /// chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = Math.Max(0, width);
            _height = Math.Max(0, height);
            _pixels = new Color[_width * _height];
            format = textureFormat;
        }

        public override int width => _width;
        public override int height => _height;
        public TextureFormat format { get; }

        /// <summary>
        /// Unity instead clamps or repeats out-of-range coordinates according to the texture's wrap
        /// mode, so edge reads differ here.
        /// </summary>
        public Color GetPixel(int x, int y) => x >= 0 && y >= 0 && x < _width && y < _height ? _pixels[y * _width + x] : Color.clear;

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < _width && y < _height)
            {
                _pixels[y * _width + x] = color;
            }
        }

        public Color[] GetPixels() => (Color[])_pixels.Clone();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            var block = new Color[Math.Max(0, blockWidth * blockHeight)];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    block[j * blockWidth + i] = GetPixel(x + i, y + j);
                }
            }
            return block;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    int index = j * blockWidth + i;
                    if (index < colors.Length)
                    {
                        SetPixel(x + i, y + j, colors[index]);
                    }
                }
            }
        }

        /// <summary>
        /// Empty because nothing is drawn: SetPixel and SetPixels already change the stored array.
        /// In Unity, Apply uploads the CPU-side pixel changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        private readonly int _width;
        private readonly int _height;

        /// <summary>
        /// depth is ignored and no pixels are stored, while Unity allocates a render target with a
        /// depth buffer of that size.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            _width = width;
            _height = height;
        }

        public override int width => _width;
        public override int height => _height;
    }
}
