using System;
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace com.bribevex.Common
{
    /// <summary>
    /// A root started by ContextUtils.StartContext: it creates its context.
    /// </summary>
    public interface IContextRoot
    {
        void StartContext();
    }

    /// <summary>
    /// The MonoBehaviour that holds one context of the game: TRoot is the root class itself (its
    /// last started instance is Instance) and TContext the context it holds. A root started by
    /// ContextUtils.StartContext creates its context with TContext's constructor taking the
    /// root; a root in the scene (GameRoot) sets Context itself.
    /// </summary>
    public abstract class ContextRoot<TRoot, TContext> : ContextView, IContextRoot
        where TRoot : ContextRoot<TRoot, TContext>
        where TContext : class, IContext
    {
        protected static TRoot s_Instance;

        public static TRoot Instance
        {
            get { return s_Instance; }
        }

        public TContext Context
        {
            get { return context as TContext; }
            set { context = value; }
        }

        protected virtual void Awake()
        {
            s_Instance = (TRoot)this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (s_Instance == this)
            {
                s_Instance = null;
            }
        }

        public void StartContext()
        {
            s_Instance = (TRoot)this;
            if (Context == null)
            {
                Context = (TContext)Activator.CreateInstance(typeof(TContext), new object[] { this });
            }
        }
    }
}
