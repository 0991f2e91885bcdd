// Stand-in for UnityEngine (plain, for running the game without Unity): GameObject, a named node that holds components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        private bool _activeSelf = true;

        /// <summary>A blank stand-in for a prefab that is not shipped: it makes children and components on demand.</summary>
        internal bool IsPlaceholder;
        /// <summary>An asset (a loaded prefab): outside the scene, it gets no messages.</summary>
        internal bool IsAsset;

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, false)
        {
            foreach (var type in components)
            {
                AddComponent(type);
            }
        }

        /// <summary>An object in no scene and under no parent yet, to be attached by the caller.</summary>
        internal static GameObject CreateDetached(string name)
        {
            var go = new GameObject(name, true);
            go.IsAsset = false;
            return go;
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            IsAsset = asset;
            // Every object's transform here is a RectTransform, unlike Unity, where a new
            // GameObject gets a plain Transform and only UI objects carry a RectTransform.
            transform = (Transform)Component.Create(typeof(RectTransform), this);
            Components.Add(transform);
            if (!asset)
            {
                World.Roots.Add(this);
            }
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is taken as a tag here, unlike Unity, which throws when a tag that is not
        /// defined in the project is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf
        {
            get => _activeSelf;
            internal set => _activeSelf = value;
        }
        public bool activeInHierarchy => _activeSelf && !IsDestroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>In the scene (not an asset, not destroyed): its behaviours get messages.</summary>
        internal bool IsLive => !IsDestroyed && !transform.root.gameObject.IsAsset;

        public bool CompareTag(string value) => tag == value;

        public void SetActive(bool value)
        {
            if (_activeSelf == value || IsDestroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            World.ApplyActivation(this, was);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return transform;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (t != null && GetComponentHere(t) == null)
                    {
                        AddComponent(Placeholders.ConcreteFor(t) ?? t);
                    }
                }
            }
            var c = Component.Create(componentType, this);
            Components.Add(c);
            World.OnComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => GetComponentHere(type) ?? MakeForPlaceholder(type);

        public bool TryGetComponent<T>(out T component)
        {
            component = (T)(object)GetComponentHere(typeof(T));
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : (T)(object)MakeForPlaceholder(typeof(T));
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(transform, list, includeInactive);
            if (list.Count == 0 && MakeForPlaceholder(typeof(T)) is T made)
            {
                list.Add(made);
            }
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (t.gameObject.GetComponentHere(typeof(T)) is T c && (t.gameObject.activeInHierarchy || !IsLive))
                {
                    return c;
                }
            }
            return (T)(object)MakeForPlaceholder(typeof(T));
        }

        internal Component GetComponentHere(Type type)
        {
            foreach (var c in Components)
            {
                if (!c.IsDestroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        private static void Collect<T>(GameObject go, List<T> list)
        {
            foreach (var c in go.Components)
            {
                if (!c.IsDestroyed && c is T t)
                {
                    list.Add(t);
                }
            }
        }

        private static void CollectInChildren<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && t.gameObject.IsLive && !t.gameObject.activeInHierarchy)
            {
                return;
            }
            Collect(t.gameObject, list);
            foreach (var child in t.Children)
            {
                CollectInChildren(child, list, includeInactive);
            }
        }

        /// <summary>A placeholder answers every component asked of it: a concrete type is added on demand.</summary>
        private Component MakeForPlaceholder(Type type)
        {
            if (!IsPlaceholder || IsDestroyed || (!typeof(Component).IsAssignableFrom(type) && !type.IsInterface))
            {
                return null;
            }
            type = Placeholders.ConcreteFor(type);
            return type == null ? null : AddComponent(type);
        }

        // ---- lookup ----

        /// <summary>Finds an active object by name, or by a path of names from a root ("A/B/C").</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (name.IndexOf('/') >= 0)
            {
                var found = World.FindByPath(name.TrimStart('/'));
                return found != null && found.activeInHierarchy ? found : null;
            }
            foreach (var go in World.AllObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// A tag that is not defined simply matches nothing and gives null in this stub, unlike
        /// Unity, which throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in World.AllObjects())
            {
                if (go.tag == tag && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }
    }
}
