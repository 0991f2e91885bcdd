// Stand-in for UnityEngine (plain, for running the game without Unity): Transform (the hierarchy and position of an object) and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localEulerAngles;
        private Quaternion _localRotation = Quaternion.identity;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get => _localEulerAngles;
            set
            {
                _localEulerAngles = value;
                _localRotation = Quaternion.Euler(value);
            }
        }

        public Quaternion localRotation
        {
            get => _localRotation;
            set
            {
                _localRotation = value;
                _localEulerAngles = value.eulerAngles;
            }
        }

        // ---- world values, through the parents ----

        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent is null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => ParentUnrotated ? _localEulerAngles : rotation.eulerAngles;
            set
            {
                if (ParentUnrotated)
                {
                    localEulerAngles = value;
                }
                else
                {
                    rotation = Quaternion.Euler(value);
                }
            }
        }

        /// <summary>
        /// Multiplies the scales axis by axis and ignores parent rotation, whereas Unity's
        /// lossyScale takes rotation into account. The two differ under a rotated parent with
        /// non-uniform scale.
        /// </summary>
        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        private bool ParentUnrotated => _parent is null || _parent.rotation == Quaternion.identity;

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = _localRotation * Vector3.Scale(localScale, p) + localPosition;
            return _parent is null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = (_parent is null ? p : _parent.InverseTransformPoint(p)) - localPosition;
            local = Quaternion.Inverse(_localRotation) * local;
            var s = localScale;
            return new Vector3(s.x != 0f ? local.x / s.x : 0f, s.y != 0f ? local.y / s.y : 0f, s.z != 0f ? local.z / s.z : 0f);
        }

        public void LookAt(Vector3 worldPosition)
        {
            var forward = worldPosition - position;
            if (forward.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(forward, Vector3.up);
            }
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Transform root
        {
            get
            {
                var t = this;
                while (!(t._parent is null))
                {
                    t = t._parent;
                }
                return t;
            }
        }

        public int childCount => Children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, _parent) || IsDestroyed)
            {
                return;
            }
            for (var t = newParent; !(t is null); t = t._parent)
            {
                if (ReferenceEquals(t, this))
                {
                    throw new InvalidOperationException("A transform cannot be parented under itself.");
                }
            }
            var go = gameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 worldPos = position, worldScale = lossyScale;
            Quaternion worldRot = rotation;

            if (_parent is null)
            {
                World.Roots.Remove(go);
            }
            else
            {
                _parent.Children.Remove(this);
            }
            _parent = newParent;
            if (newParent is null)
            {
                if (!go.IsAsset)
                {
                    World.Roots.Add(go);
                }
            }
            else
            {
                newParent.Children.Add(this);
            }

            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                var ps = _parent is null ? Vector3.one : _parent.lossyScale;
                localScale = new Vector3(ps.x != 0f ? worldScale.x / ps.x : 0f, ps.y != 0f ? worldScale.y / ps.y : 0f, ps.z != 0f ? worldScale.z / ps.z : 0f);
            }
            World.ApplyActivation(go, wasActive);
        }

        /// <summary>Hangs a detached object under parent (or the scene root) without life-cycle messages.</summary>
        internal void Attach(Transform newParent)
        {
            _parent = newParent;
            if (newParent is null)
            {
                World.Roots.Add(gameObject);
            }
            else
            {
                newParent.Children.Add(this);
            }
        }

        internal void Detach()
        {
            if (_parent is null)
            {
                World.Roots.Remove(gameObject);
            }
            else
            {
                _parent.Children.Remove(this);
            }
            _parent = null;
        }

        internal virtual void CopyFrom(Transform src)
        {
            localPosition = src.localPosition;
            _localEulerAngles = src._localEulerAngles;
            _localRotation = src._localRotation;
            localScale = src.localScale;
        }

        /// <summary>The child at index; a placeholder makes the missing children on demand.</summary>
        public Transform GetChild(int index)
        {
            while (index >= Children.Count && gameObject.IsPlaceholder && index < 1000)
            {
                Placeholders.MakeChild(this, "Child" + Children.Count);
            }
            return Children[index];
        }

        /// <summary>Finds a descendant by a path of child names ("A/B/C"); a placeholder makes missing ones on demand.</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (var child in t.Children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null && t.gameObject.IsPlaceholder)
                {
                    next = Placeholders.MakeChild(t, part);
                }
                if (next is null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex() => _parent is null ? World.Roots.IndexOf(gameObject) : _parent.Children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // Root objects have no parent list here, so the call does nothing for them, unlike
            // Unity, which reorders root objects within the scene.
            var list = _parent?.Children;
            if (list == null)
            {
                return;
            }
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void DetachChildren()
        {
            foreach (var child in Children.ToArray())
            {
                child.SetParent(null, true);
            }
        }

        /// <summary>
        /// Enumerates a copy of the child list, so children that are reparented or destroyed during
        /// a foreach are still visited. Unity's enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => Children.ToArray().GetEnumerator();
    }

    /// <summary>Every object of the stand-in carries a RectTransform; anchored values are taken about the parent's centre.</summary>
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>
        /// Unity adds the parent's size times (anchorMax - anchorMin) to sizeDelta, so stretched
        /// elements get their full size. Here sizeDelta alone is the size; for example, with
        /// full-stretch anchors and sizeDelta (0, 0) this rect is 0 by 0.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);

        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r)
            {
                sizeDelta = r.sizeDelta;
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                pivot = r.pivot;
            }
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Screen point to a local point of rect; with no camera (overlay canvas) screen and world units agree.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect is null)
            {
                return false;
            }
            Vector3 world = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z - cam.transform.position.z));
            localPoint = rect.InverseTransformPoint(world);
            // Returns true for any non-null rect, while Unity returns false when the camera ray
            // does not meet the rect's plane.
            return true;
        }
    }
}
