// Stand-in for UnityEngine (plain, for running the game without Unity): Camera, an orthographic view onto the Screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Starts true in this stub, while a new Unity camera starts as perspective, with
        /// orthographic false.
        /// </summary>
        [SerializeField] private bool _orthographic = true;
        [SerializeField] private float _orthographicSize = 5f;
        [SerializeField] private RenderTexture _targetTexture;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in World.AllObjects())
                {
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponentHere(typeof(Camera)) is Camera cam && cam.enabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public bool orthographic
        {
            get => _orthographic;
            set => _orthographic = value;
        }

        /// <summary>Half the view's height in world units.</summary>
        public float orthographicSize
        {
            get => _orthographicSize;
            set => _orthographicSize = value;
        }

        public RenderTexture targetTexture
        {
            get => _targetTexture;
            set => _targetTexture = value;
        }

        public float aspect => (float)pixelWidth / pixelHeight;
        public int pixelWidth => _targetTexture != null ? _targetTexture.width : Screen.width;
        public int pixelHeight => _targetTexture != null ? _targetTexture.height : Screen.height;

        // Orthographic mapping: the camera's x/y is the screen's centre; z is the distance in front of the camera.

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// <summary>
        /// This mapping stays orthographic even when orthographic is false, and it ignores the
        /// camera's rotation; Unity projects in perspective when the flag is false and applies the
        /// rotation in both cases.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var c = transform.position;
            float halfH = _orthographicSize, halfW = halfH * aspect;
            return new Vector3((position.x - c.x) / (2f * halfW) + 0.5f, (position.y - c.y) / (2f * halfH) + 0.5f, position.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            float halfH = _orthographicSize, halfW = halfH * aspect;
            return new Vector3(c.x + (position.x - 0.5f) * 2f * halfW, c.y + (position.y - 0.5f) * 2f * halfH, c.z + position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);

        public Ray ScreenPointToRay(Vector3 position)
        {
            var origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(origin, transform.rotation * Vector3.forward);
        }
    }
}
