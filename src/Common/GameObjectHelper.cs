using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// GameObject shortcuts that tolerate a missing (null or destroyed) object.
    /// </summary>
    public static class GameObjectHelper
    {
        /// <summary>Changes the active flag only when it differs, so no needless enable or disable runs.</summary>
        public static void SetActiveSilent(this GameObject go, bool isActive)
        {
            if (go != null && go.activeSelf != isActive)
            {
                go.SetActive(isActive);
            }
        }

        /// <summary>The component of the object, added when it has none.</summary>
        public static T TouchComponent<T>(this GameObject go) where T : Component
        {
            var component = go.GetComponent<T>();
            return component != null ? component : go.AddComponent<T>();
        }

        /// <summary>Destroys the object's component of type T, if it has one.</summary>
        public static void RemoveComponent<T>(this GameObject go) where T : Component
        {
            T component;
            if (go.TryGetComponent(out component))
            {
                Object.Destroy(component);
            }
        }

        /// <summary>The AutoInjectUI component of the object (added when it has none), its members filled.</summary>
        public static T TouchAutoInjectUI<T>(this GameObject go) where T : AutoInjectUI
        {
            return AutoInjectUI.TouchAutoInjectUI<T>(go);
        }

        /// <summary>A copy of the object under parent.</summary>
        public static GameObject Instantiate(this GameObject go, Transform parent)
        {
            return Object.Instantiate(go, parent);
        }

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(this GameObject go)
        {
            if (go != null)
            {
                Object.Destroy(go);
            }
        }

        public static void DestroyImmediate(this GameObject go)
        {
            if (go != null)
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
