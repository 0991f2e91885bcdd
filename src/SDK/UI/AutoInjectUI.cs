using System;
using System.Reflection;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// A component whose AutoUIInject members are filled from its object's children, and the
    /// filling itself for any IAutoInjectUI (views and element views).
    /// </summary>
    public class AutoInjectUI : MonoBehaviour, IAutoInjectUI
    {
        private const BindingFlags MemberFlags =
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The T component of go (added when it has none), its members filled.</summary>
        public static T TouchAutoInjectUI<T>(GameObject go) where T : AutoInjectUI
        {
            var ui = go.TouchComponent<T>();
            Inject(ui, go.transform);
            return ui;
        }

        /// <summary>
        /// Fills every AutoUIInject field and property of target, its base classes' too, from
        /// root and its children: a GameObject, a Transform, any component (an
        /// EventTriggerListener is added when missing), an element view built on the child, or
        /// an array of these.
        /// </summary>
        public static void Inject(object target, Transform root)
        {
            for (var type = target.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(object); type = type.BaseType)
            {
                foreach (var member in type.GetMembers(MemberFlags))
                {
                    var field = member as FieldInfo;
                    var property = member as PropertyInfo;
                    if (field == null && (property == null || !property.CanWrite))
                    {
                        continue;
                    }
                    var attribute = member.GetCustomAttribute<AutoUIInjectAttribute>();
                    if (attribute == null)
                    {
                        continue;
                    }
                    var memberType = field != null ? field.FieldType : property.PropertyType;
                    var value = memberType.IsArray
                        ? ResolveArray(memberType.GetElementType(), root, attribute)
                        : Resolve(memberType, root, attribute.IsSelf ? null : attribute.Path ?? member.Name);
                    if (field != null)
                    {
                        field.SetValue(target, value);
                    }
                    else
                    {
                        property.SetValue(target, value);
                    }
                }
            }
        }

        private static Array ResolveArray(Type elementType, Transform root, AutoUIInjectAttribute attribute)
        {
            var array = Array.CreateInstance(elementType, attribute.Count);
            for (var i = 0; i < attribute.Count; i++)
            {
                array.SetValue(Resolve(elementType, root, attribute.GetPath(i)), i);
            }
            return array;
        }

        /// <summary>The value of type found at path under root (root itself for a null path), or null.</summary>
        private static object Resolve(Type type, Transform root, string path)
        {
            var child = path == null ? root : root.Find(path);
            if (child == null)
            {
                LogManager.LogError("AutoUIInject: no ", path, " under ", root.name);
                return null;
            }
            if (type == typeof(GameObject))
            {
                return child.gameObject;
            }
            if (typeof(UIElementView).IsAssignableFrom(type))
            {
                return Activator.CreateInstance(type, child, null);
            }
            if (type == typeof(EventTriggerListener))
            {
                return EventTriggerListener.Get(child.gameObject);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                var component = child.GetComponent(type);
                if (component == null)
                {
                    LogManager.LogError("AutoUIInject: no ", type.Name, " on ", path, " under ", root.name);
                }
                return component;
            }
            LogManager.LogError("AutoUIInject: cannot fill a ", type.Name);
            return null;
        }
    }
}
