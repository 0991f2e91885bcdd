// Stand-in for UnityEngine (plain, for running the game without Unity): 2D colliders, Physics2D point/ray tests and trigger messages, and 3D physics that hits nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private Vector2 _offset;
        [SerializeField] private bool _isTrigger;

        public Vector2 offset
        {
            get => _offset;
            set => _offset = value;
        }

        public bool isTrigger
        {
            get => _isTrigger;
            set => _isTrigger = value;
        }

        /// <summary>World-space bounds (rotation is ignored).</summary>
        public virtual Bounds bounds => new Bounds(transform.TransformPoint(_offset), Vector3.zero);

        public bool OverlapPoint(Vector2 point) => bounds.Contains(point);
    }

    public class BoxCollider2D : Collider2D
    {
        [SerializeField] private Vector2 _size = Vector2.one;

        public Vector2 size
        {
            get => _size;
            set => _size = value;
        }

        public override Bounds bounds
        {
            get
            {
                var scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(_size.x * scale.x), Math.Abs(_size.y * scale.y), 0f));
            }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        private static readonly HashSet<(Collider2D, Collider2D)> Touching = new HashSet<(Collider2D, Collider2D)>();

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, -5);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, -5);

        /// <summary>
        /// The nearest enabled collider on the layers of layerMask along the ray; a zero direction is a point test
        /// (the collider nearest the camera, by z, wins).
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            float bestKey = float.PositiveInfinity;
            foreach (var c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                var b = c.bounds;
                float key;
                if (direction == Vector2.zero)
                {
                    if (!b.Contains(origin))
                    {
                        continue;
                    }
                    key = b.center.z;
                }
                else if (!SegmentEnters(b, origin, direction.normalized, distance, out key))
                {
                    continue;
                }
                if (key < bestKey)
                {
                    bestKey = key;
                    best = new RaycastHit2D
                    {
                        collider = c,
                        distance = direction == Vector2.zero ? 0f : key,
                        point = direction == Vector2.zero ? origin : origin + direction.normalized * key,
                    };
                }
            }
            return best;
        }

        private static bool SegmentEnters(Bounds b, Vector2 origin, Vector2 dir, float maxDistance, out float enter)
        {
            float tMin = 0f, tMax = maxDistance;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = origin[axis], d = dir[axis], lo = b.min[axis], hi = b.max[axis];
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < lo || o > hi)
                    {
                        enter = 0f;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                tMin = Math.Max(tMin, Math.Min(t1, t2));
                tMax = Math.Min(tMax, Math.Max(t1, t2));
            }
            enter = tMin;
            return tMin <= tMax;
        }

        private static List<Collider2D> ActiveColliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in World.AllObjects())
            {
                if (go.activeInHierarchy)
                {
                    foreach (var c in go.Components)
                    {
                        if (c is Collider2D col && col.enabled)
                        {
                            list.Add(col);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// One physics step: pairs of overlapping colliders where one is a trigger get OnTriggerEnter2D when they
        /// start to overlap and OnTriggerExit2D when they part (no rigidbody is needed in the stand-in).
        /// </summary>
        internal static void Step()
        {
            // Unlike Unity, the layer collision matrix is not consulted and OnTriggerStay2D is
            // never sent; only enter and exit messages are.
            var colliders = ActiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var trigger in colliders)
            {
                if (!trigger.isTrigger)
                {
                    continue;
                }
                var tb = trigger.bounds;
                foreach (var other in colliders)
                {
                    if (!ReferenceEquals(trigger.gameObject, other.gameObject) && tb.Intersects(other.bounds))
                    {
                        now.Add(trigger.GetInstanceID() < other.GetInstanceID() ? (trigger, other) : (other, trigger));
                    }
                }
            }
            foreach (var pair in now)
            {
                if (Touching.Add(pair))
                {
                    Notify(pair, "OnTriggerEnter2D");
                }
            }
            foreach (var pair in new List<(Collider2D, Collider2D)>(Touching))
            {
                if (!now.Contains(pair))
                {
                    Touching.Remove(pair);
                    Notify(pair, "OnTriggerExit2D");
                }
            }
        }

        private static void Notify((Collider2D a, Collider2D b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        private static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to.IsDestroyed || other.IsDestroyed)
            {
                return;
            }
            foreach (var c in to.gameObject.Components.ToArray())
            {
                // Only active, enabled behaviours get the message here, whereas Unity also sends
                // trigger messages to disabled MonoBehaviours.
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled && World.FindMethod(mb.GetType(), message, 1) != null)
                {
                    World.Send(mb, message, other);
                }
            }
        }

        internal static void Reset() => Touching.Clear();
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    /// <summary>A 3D collider: the game only removes it from its prefab copies; 3D physics never sees it.</summary>
    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    /// <summary>3D physics: the game has no 3D colliders that matter, so a ray hits nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }
}
