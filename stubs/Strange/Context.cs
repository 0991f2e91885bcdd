// Stand-in for StrangeIoC (replacement written from the game's calls): contexts and ContextView, strange.extensions.context.
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.api
{
    /// <summary>Names of the bindings every context makes.</summary>
    public enum ContextKeys
    {
        /// <summary>The context itself (IContext).</summary>
        CONTEXT,
        /// <summary>The GameObject of the context's view.</summary>
        CONTEXT_VIEW,
    }

    public interface IContext
    {
        /// <summary>Makes the core bindings, maps the context's bindings, then launches it.</summary>
        IContext Start();
        void Launch();
        object GetContextView();
        void AddView(object view);
        void RemoveView(object view);
        /// <summary>The context's view is gone: the context stops.</summary>
        void OnRemove();
    }
}

namespace strange.extensions.context.impl
{
    /// <summary>The MonoBehaviour that holds a context; destroying it removes the context.</summary>
    public class ContextView : MonoBehaviour
    {
        public IContext context { get; set; }

        protected virtual void OnDestroy()
        {
            if (context != null)
            {
                context.OnRemove();
            }
        }
    }

    /// <summary>
    /// A context on a view (a MonoBehaviour, usually a ContextView). firstContext, the first one
    /// started, holds the binder of the cross-context bindings.
    /// </summary>
    public class Context : IContext
    {
        private static readonly List<Context> s_Live = new List<Context>();
        private static Context s_First;
        private bool _removed;

        /// <summary>The first context started; when it is gone, the oldest one still alive.</summary>
        public static Context firstContext
        {
            get
            {
                if (s_First == null || !s_First.IsAlive)
                {
                    s_Live.RemoveAll(c => !c.IsAlive);
                    s_First = s_Live.Count > 0 ? s_Live[0] : null;
                }
                return s_First;
            }
        }

        public MonoBehaviour contextView { get; private set; }

        public Context(MonoBehaviour view) : this(view, true)
        {
        }

        public Context(MonoBehaviour view, bool autoStartup)
        {
            contextView = view;
            s_Live.Add(this);
            var holder = view as ContextView;
            if (holder != null)
            {
                holder.context = this;
            }
            if (autoStartup)
            {
                Start();
            }
        }

        /// <summary>False once removed or once its view is destroyed.</summary>
        public bool IsAlive
        {
            get { return !_removed && (ReferenceEquals(contextView, null) || contextView != null); }
        }

        public virtual IContext Start()
        {
            addCoreComponents();
            mapBindings();
            Launch();
            return this;
        }

        public virtual void Launch()
        {
        }

        public object GetContextView()
        {
            return contextView;
        }

        public virtual void AddView(object view)
        {
        }

        public virtual void RemoveView(object view)
        {
        }

        public virtual void OnRemove()
        {
            _removed = true;
            s_Live.Remove(this);
        }

        /// <summary>Makes the bindings every context has.</summary>
        protected virtual void addCoreComponents()
        {
        }

        /// <summary>Where a context maps its own bindings.</summary>
        protected virtual void mapBindings()
        {
        }

        /// <summary>
        /// The context a waking view registers with: the nearest ContextView's up its parents
        /// (its own GameObject first), else a live context that binds a mediator for it, else the first context.
        /// </summary>
        internal static IContext FindContextFor(View view)
        {
            for (var t = view.transform; t != null; t = t.parent)
            {
                foreach (var behaviour in t.GetComponents<MonoBehaviour>())
                {
                    var holder = behaviour as ContextView;
                    if (holder != null && holder.context != null)
                    {
                        return holder.context;
                    }
                }
            }
            s_Live.RemoveAll(c => !c.IsAlive);
            foreach (var context in s_Live)
            {
                var mvcs = context as MVCSContext;
                if (mvcs != null && mvcs.Mediation.HasBinding(view.GetType()))
                {
                    return context;
                }
            }
            return firstContext;
        }
    }

    /// <summary>
    /// A context with an injection binder; a binding made CrossContext() goes to the binder that
    /// the first context created and every later context reads.
    /// </summary>
    public class CrossContext : Context
    {
        private readonly InjectionBinder _injectionBinder = new InjectionBinder();

        public CrossContext(MonoBehaviour view) : base(view)
        {
        }

        public CrossContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
        {
        }

        public IInjectionBinder injectionBinder { get { return _injectionBinder; } }

        internal InjectionBinder Injection { get { return _injectionBinder; } }

        /// <summary>The cross-context binder this context shares (made on first use).</summary>
        private InjectionBinder SharedBinder
        {
            get { return _injectionBinder.CrossContextBinder ?? (_injectionBinder.CrossContextBinder = new InjectionBinder()); }
        }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            var first = firstContext as CrossContext;
            _injectionBinder.CrossContextBinder = first != null ? first.SharedBinder : new InjectionBinder();
            _injectionBinder.Bind<IInjectionBinder>().ToValue(_injectionBinder);
            _injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
            if (contextView != null)
            {
                _injectionBinder.Bind<GameObject>().ToValue(contextView.gameObject).ToName(ContextKeys.CONTEXT_VIEW);
            }
        }

        /// <summary>Injects the view.</summary>
        public override void AddView(object view)
        {
            _injectionBinder.injector.Inject(view);
        }
    }

    /// <summary>A cross context with a command binder (signals to commands) and a mediation binder (views to mediators).</summary>
    public class MVCSContext : CrossContext
    {
        private CommandBinder _commandBinder;
        private MediationBinder _mediationBinder;

        public MVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public MVCSContext(MonoBehaviour view, bool autoStartup) : base(view, autoStartup)
        {
        }

        public ICommandBinder commandBinder { get { return _commandBinder; } }

        public IMediationBinder mediationBinder { get { return _mediationBinder; } }

        internal MediationBinder Mediation { get { return _mediationBinder; } }

        protected override void addCoreComponents()
        {
            base.addCoreComponents();
            _commandBinder = new CommandBinder(Injection, () => IsAlive);
            _mediationBinder = new MediationBinder(Injection, contextView != null ? contextView.gameObject : null);
            Injection.Bind<ICommandBinder>().ToValue(_commandBinder);
            Injection.Bind<IMediationBinder>().ToValue(_mediationBinder);
        }

        /// <summary>Injects the view and gives it its mediators.</summary>
        public override void AddView(object view)
        {
            var strangeView = view as View;
            if (strangeView != null)
            {
                _mediationBinder.Register(strangeView);
            }
            else
            {
                base.AddView(view);
            }
        }

        public override void RemoveView(object view)
        {
            var strangeView = view as View;
            if (strangeView != null)
            {
                _mediationBinder.Unregister(strangeView);
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            if (_commandBinder != null)
            {
                _commandBinder.UnbindAll();
            }
        }
    }
}
