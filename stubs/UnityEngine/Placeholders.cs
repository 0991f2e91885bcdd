// Stand-in for UnityEngine (plain, for running the game without Unity): blank placeholders for assets that are not shipped (internal, not a Unity API).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Placeholders
    {
        // What a placeholder makes when an abstract engine type is asked of it.
        private static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type>
        {
            { typeof(UI.Graphic), typeof(UI.Image) },
            { typeof(UI.MaskableGraphic), typeof(UI.Image) },
            { typeof(UI.Selectable), typeof(UI.Button) },
            { typeof(Renderer), typeof(SpriteRenderer) },
            { typeof(Collider2D), typeof(BoxCollider2D) },
        };

        internal static Type ConcreteFor(Type type)
        {
            if (Concrete.TryGetValue(type, out var concrete))
            {
                return concrete;
            }
            return type.IsAbstract || type.IsInterface || type.ContainsGenericParameters || !typeof(Component).IsAssignableFrom(type) ? null : type;
        }

        /// <summary>A blank prefab (an asset outside the scene) that answers every child path and component.</summary>
        internal static GameObject MakePrefab(string name) => new GameObject(name, true) { IsPlaceholder = true };

        internal static Transform MakeChild(Transform parent, string name)
        {
            var child = GameObject.CreateDetached(name);
            child.IsPlaceholder = true;
            child.transform.Attach(parent);
            return child.transform;
        }
    }
}
