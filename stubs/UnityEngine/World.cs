// Stand-in for UnityEngine (plain, for running the game without Unity): the scene and the life cycle of behaviours (internal, not a Unity API).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<(Object obj, float due)> PendingDestroys = new List<(Object, float)>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> MethodCache = new Dictionary<(Type, string, int), MethodInfo>();

        private sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public string Method;
            public float Due;
            public float Repeat;
        }

        // ---- scene walking ----

        /// <summary>Every scene object, roots first, each followed by its descendants.</summary>
        internal static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (var root in Roots.ToArray())
            {
                AddTree(root.transform, list);
            }
            return list;
        }

        private static void AddTree(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var child in t.Children)
            {
                AddTree(child, list);
            }
        }

        /// <summary>The object at a path of names from a root ("UIRoot/Main/Top"); an active one is preferred where names repeat.</summary>
        internal static GameObject FindByPath(string path)
        {
            var parts = path.Split('/');
            foreach (bool activeOnly in new[] { true, false })
            {
                foreach (var root in Roots)
                {
                    if (root.name == parts[0] && (!activeOnly || root.activeSelf))
                    {
                        var found = Descend(root.transform, parts, 1, activeOnly);
                        if (found != null)
                        {
                            return found.gameObject;
                        }
                    }
                }
            }
            return null;
        }

        private static Transform Descend(Transform t, string[] parts, int index, bool activeOnly)
        {
            if (index == parts.Length)
            {
                return t;
            }
            foreach (var child in t.Children)
            {
                if (child.name == parts[index] && (!activeOnly || child.gameObject.activeSelf))
                {
                    var found = Descend(child, parts, index + 1, activeOnly);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // ---- messages ----

        /// <summary>A method by name in the type or its bases (private ones too); a derived class's method hides the base's.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (!MethodCache.TryGetValue(key, out var found))
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(flags))
                    {
                        if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                MethodCache[key] = found;
            }
            return found;
        }

        /// <summary>Sends a message to a behaviour; an exception is logged, as Unity does, and kept for the host.</summary>
        internal static object Send(MonoBehaviour target, string message, params object[] args)
        {
            var method = FindMethod(target.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e);
                return null;
            }
        }

        internal static void Report(Exception e)
        {
            EngineHost.Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- life cycle ----

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.IsLive && c.gameObject.activeInHierarchy)
            {
                Activate(mb);
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.Awoken || !mb.gameObject.IsLive || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                Activate(mb);
            }
            else
            {
                Deactivate(mb);
            }
        }

        private static void Activate(MonoBehaviour mb)
        {
            if (!mb.Awoken)
            {
                mb.Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.OnEnableCalled && !mb.IsDestroyed && mb.gameObject.activeInHierarchy)
            {
                mb.OnEnableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        private static void Deactivate(MonoBehaviour mb)
        {
            if (mb.OnEnableCalled)
            {
                mb.OnEnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        /// <summary>Runs Awake/OnEnable or OnDisable down a subtree whose active-in-hierarchy state changed.</summary>
        internal static void ApplyActivation(GameObject go, bool wasActive)
        {
            if (!go.IsLive || go.activeInHierarchy == wasActive)
            {
                return;
            }
            if (wasActive)
            {
                DeactivateTree(go);
            }
            else
            {
                ActivateTree(go);
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            foreach (var c in go.Components.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (c is MonoBehaviour mb && !mb.IsDestroyed)
                {
                    Activate(mb);
                }
            }
            foreach (var child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    ActivateTree(child.gameObject);
                }
            }
        }

        private static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Deactivate(mb);
                    Coroutines.StopAll(mb);
                }
            }
            foreach (var child in go.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    DeactivateTree(child.gameObject);
                }
            }
        }

        // ---- frame phases ----

        private static List<MonoBehaviour> LiveBehaviours(string message)
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in AllObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (var c in go.Components)
                {
                    if (c is MonoBehaviour mb && mb.OnEnableCalled && (message == null || FindMethod(mb.GetType(), message, 0) != null))
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        /// <summary>Start, before the first update of each enabled behaviour.</summary>
        internal static void RunStarts()
        {
            foreach (var mb in LiveBehaviours(null))
            {
                if (mb.Started || !mb.isActiveAndEnabled)
                {
                    continue;
                }
                mb.Started = true;
                var result = Send(mb, "Start");
                if (result is IEnumerator routine)
                {
                    Coroutines.Start(mb, routine);
                }
            }
        }

        internal static void RunMessage(string message)
        {
            foreach (var mb in LiveBehaviours(message))
            {
                if (mb.Started && mb.isActiveAndEnabled)
                {
                    Send(mb, message);
                }
            }
        }

        internal static void SendToAll(string message, object arg)
        {
            foreach (var mb in LiveBehaviours(null))
            {
                if (!mb.IsDestroyed)
                {
                    if (arg != null && FindMethod(mb.GetType(), message, 1) != null)
                    {
                        Send(mb, message, arg);
                    }
                    else if (FindMethod(mb.GetType(), message, 0) != null)
                    {
                        Send(mb, message);
                    }
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) =>
            Invokes.Add(new InvokeEntry { Target = target, Method = method, Due = Time.time + time, Repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string method) =>
            Invokes.RemoveAll(e => ReferenceEquals(e.Target, target) && (method == null || e.Method == method));

        internal static void RunInvokes()
        {
            foreach (var e in Invokes.ToArray())
            {
                if (e.Target == null)
                {
                    Invokes.Remove(e);
                    continue;
                }
                if (Time.time < e.Due || !Invokes.Contains(e))
                {
                    continue;
                }
                if (e.Repeat < 0f)
                {
                    Invokes.Remove(e);
                }
                else
                {
                    e.Due += Math.Max(e.Repeat, 1e-4f);
                }
                if (e.Target.gameObject.activeInHierarchy)
                {
                    Send(e.Target, e.Method);
                }
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float delay) => PendingDestroys.Add((obj, Time.time + delay));

        internal static void FlushDestroys()
        {
            foreach (var entry in PendingDestroys.ToArray())
            {
                if (entry.due <= Time.time)
                {
                    PendingDestroys.Remove(entry);
                    DestroyNow(entry.obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.IsDestroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.IsLive && go.activeInHierarchy)
                {
                    DeactivateTree(go);
                }
                SendDestroy(go);
                go.transform.Detach();
                MarkDestroyed(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Deactivate(mb);
                    if (mb.Awoken)
                    {
                        Send(mb, "OnDestroy");
                    }
                    Coroutines.StopAll(mb);
                }
                c.IsDestroyed = true;
                c.gameObject.Components.Remove(c);
            }
            else
            {
                obj.IsDestroyed = true;
            }
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (var c in go.Components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.Awoken && !mb.IsDestroyed)
                {
                    Send(mb, "OnDestroy");
                }
            }
            foreach (var child in go.transform.Children.ToArray())
            {
                SendDestroy(child.gameObject);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.IsDestroyed = true;
            foreach (var c in go.Components)
            {
                c.IsDestroyed = true;
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    CancelInvoke(mb, null);
                }
            }
            foreach (var child in go.transform.Children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void Reset()
        {
            PendingDestroys.Clear();
            foreach (var root in Roots.ToArray())
            {
                DestroyNow(root);
            }
            Roots.Clear();
            Invokes.Clear();
            Coroutines.Clear();
        }
    }
}
