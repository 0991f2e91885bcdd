// Stand-in for UnityEngine (plain, for running the game without Unity): Instantiate's copying of objects (internal, not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        private sealed class ByReference : IEqualityComparer<Object>
        {
            public bool Equals(Object a, Object b) => ReferenceEquals(a, b);
            public int GetHashCode(Object o) => RuntimeHelpers.GetHashCode(o);
        }

        /// <summary>
        /// Copies a game object's hierarchy (or a component's object) like Unity: each component's serialized fields
        /// (public or [SerializeField]) are copied, references into the copied hierarchy point at the copies,
        /// then the copies get Awake/OnEnable.
        /// </summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? at)
        {
            if (original is null || original.IsDestroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                return original.CloneAsset();
            }

            var map = new Dictionary<Object, Object>(new ByReference());
            var pairs = new List<(Component from, Component to)>();
            var root = CopyTree(source, map, pairs);
            foreach (var (from, to) in pairs)
            {
                CopyFields(from, to, map);
            }

            root.name = source.name + "(Clone)";
            var src = source.transform;
            root.transform.Attach(parent);
            if (at.HasValue)
            {
                root.transform.position = at.Value.position;
                root.transform.rotation = at.Value.rotation;
            }
            else if (parent is null || worldPositionStays)
            {
                root.transform.position = src.position;
                root.transform.rotation = src.rotation;
            }
            if (root.activeInHierarchy && root.IsLive)
            {
                World.ActivateTree(root);
            }
            return map[original];
        }

        private static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var dst = GameObject.CreateDetached(src.name);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelf = src.activeSelf;
            dst.IsPlaceholder = src.IsPlaceholder;
            dst.transform.CopyFrom(src.transform);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.Components)
            {
                if (c is Transform || c.IsDestroyed)
                {
                    continue;
                }
                var copy = Component.Create(c.GetType(), dst);
                dst.Components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.Children)
            {
                CopyTree(child.gameObject, map, pairs).transform.Attach(dst.transform);
            }
            return dst;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabled = b.enabled;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(flags))
                {
                    if (IsSerialized(f))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo f) =>
            !f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
            && IsSerializable(f.FieldType);

        /// <summary>
        /// This accepts any struct, with or without [Serializable], and accepts arrays of arrays
        /// and lists of lists, so such fields are copied here; Unity serializes none of these, so
        /// its Instantiate does not copy them.
        /// </summary>
        private static bool IsSerializable(Type type)
        {
            if (type.IsArray)
            {
                return IsSerializable(type.GetElementType());
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsSerializable(type.GetGenericArguments()[0]);
            }
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || typeof(UnityEventBase).IsAssignableFrom(type)
                || type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && !typeof(IDictionary).IsAssignableFrom(type);
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEventBase e:
                    // A copied event starts empty here, so listeners set on the original are lost;
                    // Unity's Instantiate keeps an event's serialized persistent listeners.
                    return Activator.CreateInstance(e.GetType());
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    }
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(CopyValue(item, map));
                    }
                    return newList;
                default:
                    // An instance of a [Serializable] class ends up here and is shared by the
                    // original and the copy, whereas Unity's Instantiate gives the copy its own
                    // instance holding the serialized values.
                    return value;
            }
        }
    }
}
