// Stand-in for StrangeIoC (replacement written from the game's calls): views, mediators and the mediation binder, strange.extensions.mediation.
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.mediation.api
{
    public interface IMediationBinding
    {
        /// <summary>Adds a mediator to create for each view of the bound type.</summary>
        IMediationBinding To<T>() where T : Mediator;
        IMediationBinding To(Type mediatorType);
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>() where T : View;
        IMediationBinding Bind(Type viewType);
    }
}

namespace strange.extensions.mediation.impl
{
    /// <summary>
    /// A component that registers with its context when it wakes (Awake, or Start if it could not
    /// then): the context is the nearest ContextView up its parents, else a context that binds a
    /// mediator for it, else the first context. The context injects it and gives it its mediators.
    /// On destroy it is removed from its context, whose mediators get OnRemove.
    /// </summary>
    public class View : MonoBehaviour
    {
        private static readonly Dictionary<View, IContext> s_Registered = new Dictionary<View, IContext>(ReferenceComparer.Instance);

        /// <summary>False to keep the view from registering by itself.</summary>
        public virtual bool autoRegisterWithContext { get { return true; } }

        public bool registeredWithContext { get { return s_Registered.ContainsKey(this); } }

        protected virtual void Awake()
        {
            if (autoRegisterWithContext && !registeredWithContext)
            {
                RegisterWithContext(false);
            }
        }

        protected virtual void Start()
        {
            if (autoRegisterWithContext && !registeredWithContext)
            {
                RegisterWithContext(true);
            }
        }

        protected virtual void OnDestroy()
        {
            IContext context;
            if (s_Registered.TryGetValue(this, out context))
            {
                s_Registered.Remove(this);
                context.RemoveView(this);
            }
        }

        private void RegisterWithContext(bool warnIfNone)
        {
            var context = Context.FindContextFor(this);
            if (context == null)
            {
                if (warnIfNone)
                {
                    Debug.LogWarning("View " + name + " found no context to register with");
                }
                return;
            }
            s_Registered[this] = context;
            context.AddView(this);
        }
    }

    /// <summary>A view's go-between, added to the view's GameObject and injected with the view.</summary>
    public class Mediator : MonoBehaviour
    {
        /// <summary>The GameObject of the context's ContextView.</summary>
        public GameObject contextView { get; set; }

        /// <summary>Runs after injection, before OnRegister.</summary>
        public virtual void PreRegister() { }

        /// <summary>Runs once the mediator is injected with its view.</summary>
        public virtual void OnRegister() { }

        /// <summary>Runs when the view leaves its context (it is destroyed).</summary>
        public virtual void OnRemove() { }
    }

    public class MediationBinding : IMediationBinding
    {
        internal readonly List<Type> Mediators = new List<Type>();

        public IMediationBinding To<T>() where T : Mediator { return To(typeof(T)); }

        public IMediationBinding To(Type mediatorType)
        {
            if (!typeof(Mediator).IsAssignableFrom(mediatorType))
            {
                throw new ArgumentException(mediatorType.FullName + " is not a Mediator");
            }
            Mediators.Add(mediatorType);
            return this;
        }
    }

    public class MediationBinder : IMediationBinder
    {
        private readonly InjectionBinder _injectionBinder;
        private readonly GameObject _contextView;
        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();
        private readonly Dictionary<View, List<Mediator>> _mediators = new Dictionary<View, List<Mediator>>(ReferenceComparer.Instance);

        public MediationBinder(InjectionBinder injectionBinder, GameObject contextView)
        {
            _injectionBinder = injectionBinder;
            _contextView = contextView;
        }

        public IMediationBinding Bind<T>() where T : View { return Bind(typeof(T)); }

        public IMediationBinding Bind(Type viewType)
        {
            MediationBinding binding;
            if (!_bindings.TryGetValue(viewType, out binding))
            {
                binding = new MediationBinding();
                _bindings[viewType] = binding;
            }
            return binding;
        }

        /// <summary>The binding of the view type, or of its nearest bound base type.</summary>
        public bool HasBinding(Type viewType)
        {
            return BindingFor(viewType) != null;
        }

        /// <summary>Injects the view, then creates (or reuses on its GameObject), injects and registers its mediators.</summary>
        public void Register(View view)
        {
            _injectionBinder.Injector.Inject(view);
            var binding = BindingFor(view.GetType());
            if (binding == null)
            {
                return;
            }
            var viewValues = new Dictionary<Type, object>();
            for (var t = view.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                viewValues[t] = view;
            }
            var mediators = new List<Mediator>();
            _mediators[view] = mediators;
            foreach (var type in binding.Mediators)
            {
                var mediator = view.GetComponents<Mediator>().FirstOrDefault(m => m.GetType() == type)
                    ?? (Mediator)view.gameObject.AddComponent(type);
                mediator.contextView = _contextView;
                _injectionBinder.Injector.Inject(mediator, viewValues);
                mediators.Add(mediator);
                mediator.PreRegister();
                mediator.OnRegister();
            }
        }

        /// <summary>Calls OnRemove on the view's mediators and removes them, then runs the Deconstruct methods.</summary>
        public void Unregister(View view)
        {
            List<Mediator> mediators;
            if (_mediators.TryGetValue(view, out mediators))
            {
                _mediators.Remove(view);
                foreach (var mediator in mediators)
                {
                    mediator.OnRemove();
                    _injectionBinder.Injector.Uninject(mediator);
                    if (mediator != null)
                    {
                        UnityEngine.Object.Destroy(mediator);
                    }
                }
            }
            _injectionBinder.Injector.Uninject(view);
        }

        private MediationBinding BindingFor(Type viewType)
        {
            for (var t = viewType; t != null && t != typeof(View); t = t.BaseType)
            {
                MediationBinding binding;
                if (_bindings.TryGetValue(t, out binding))
                {
                    return binding;
                }
            }
            return null;
        }
    }
}
