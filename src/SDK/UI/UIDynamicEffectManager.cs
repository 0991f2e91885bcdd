/*
 * Opens named full-screen UI effects from prefabs under Resources and keeps at most one controller
 * per name. Open replaces any controller already open for that name and returns a new one, but
 * nothing is loaded until Play is called. Play makes the prefab under the given parent or the
 * object tagged UIRoot, brings it to the front and keeps the destroy callback. Destroy, by name or
 * by controller, removes the instance and runs that callback.
 */
using System;
using System.Collections.Generic;
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// Full-screen effects shown over the UI, such as the cloud transition between screens.
    /// </summary>
    public enum UIDynamicEffectName
    {
        IdiomYunMove,
    }

    /// <summary>
    /// One effect: Play shows it, and it is Active until destroyed.
    /// </summary>
    public interface IUIDynamicEffectController
    {
        bool Active { get; }

        void Play(Action<GameObject> onShown, Action onDestroyed = null);
    }

    /// <summary>
    /// Opens each named effect once: its prefab, Prefabs/UIs/DynamicEffect/&lt;name&gt; under
    /// Resources, is placed on the UI root (or the given parent) when played, and removed when the
    /// effect is destroyed.
    /// </summary>
    public class UIDynamicEffectManager
    {
        public const string ResourceFolder = "Prefabs/UIs/DynamicEffect/";

        private readonly Dictionary<UIDynamicEffectName, EffectController> _opened = new Dictionary<UIDynamicEffectName, EffectController>();

        /// <summary>
        /// The effect of that name; one already open is replaced.
        /// </summary>
        public IUIDynamicEffectController Open(UIDynamicEffectName name, Transform parent = null)
        {
            // Destroying the old controller first removes its instance and runs its callback
            // before the new controller takes the slot.
            Destroy(name);
            // The path is the folder plus the enum member's name, for example
            // Prefabs/UIs/DynamicEffect/IdiomYunMove.
            EffectController controller = new EffectController(ResourceFolder + name, parent);
            _opened[name] = controller;
            return controller;
        }

        public void Destroy(UIDynamicEffectName name)
        {
            EffectController controller;
            if (_opened.TryGetValue(name, out controller))
            {
                // The entry is removed before the controller's callback runs, so a callback that
                // opens the same name again keeps its new entry.
                _opened.Remove(name);
                controller.Destroy();
            }
        }

        public void Destroy(IUIDynamicEffectController effect)
        {
            foreach (KeyValuePair<UIDynamicEffectName, EffectController> pair in _opened)
            {
                if (pair.Value == effect)
                {
                    // The return right after this call stops the loop, because Destroy(name) has
                    // just changed the dictionary being enumerated.
                    Destroy(pair.Key);
                    return;
                }
            }
            (effect as EffectController)?.Destroy();
        }

        private class EffectController : IUIDynamicEffectController
        {
            private readonly string _resourcePath;
            private readonly Transform _parent;
            private GameObject _instance;
            private Action _onDestroyed;

            public EffectController(string resourcePath, Transform parent)
            {
                _resourcePath = resourcePath;
                _parent = parent;
            }

            public bool Active
            {
                get { return _instance != null; }
            }

            public void Play(Action<GameObject> onShown, Action onDestroyed = null)
            {
                GameObject prefab = Resources.Load<GameObject>(_resourcePath);
                // With no prefab, no instance is made, Active does not change and onShown is not
                // called.
                if (prefab == null)
                {
                    LogManager.LogWarning("UIDynamicEffect: no prefab at ", _resourcePath);
                    return;
                }
                Transform parent = _parent;
                if (parent == null)
                {
                    // If no object has the tag, the parent stays null and the effect is placed at
                    // the scene root.
                    GameObject uiRoot = GameObject.FindWithTag(Tag.UIRoot.ToString());
                    parent = uiRoot != null ? uiRoot.transform : null;
                }
                _instance = UnityEngine.Object.Instantiate(prefab, parent);
                // The last sibling is drawn after the others under the same parent, so the effect
                // covers the screens.
                _instance.transform.SetAsLastSibling();
                _onDestroyed = onDestroyed;
                onShown?.Invoke(_instance);
            }

            public void Destroy()
            {
                if (_instance != null)
                {
                    UnityEngine.Object.Destroy(_instance);
                    _instance = null;
                }
                // The callback is cleared before it is invoked, so a later Destroy does not run it
                // again.
                Action onDestroyed = _onDestroyed;
                _onDestroyed = null;
                onDestroyed?.Invoke();
            }
        }
    }
}
