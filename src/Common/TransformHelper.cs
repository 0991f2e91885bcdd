using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Transform shortcuts, and a copy of a transform's local placement.
    /// </summary>
    public static class TransformHelper
    {
        /// <summary>
        /// A transform's local position, rotation and scale, kept apart from the transform.
        /// </summary>
        public class TransformData
        {
            public Vector3 LocalPosition;
            public Quaternion LocalRotation;
            public Vector3 LocalScale;

            public TransformData(Transform transform)
            {
                LocalPosition = transform.localPosition;
                LocalRotation = transform.localRotation;
                LocalScale = transform.localScale;
            }

            public void ApplyTo(Transform transform)
            {
                transform.localPosition = LocalPosition;
                transform.localRotation = LocalRotation;
                transform.localScale = LocalScale;
            }
        }

        /// <summary>Reparents only when the parent differs, keeping the local placement (as UI does).</summary>
        public static void SetParentSilent(this Transform transform, Transform parent)
        {
            if (transform.parent != parent)
            {
                transform.SetParent(parent, false);
            }
        }
    }
}
