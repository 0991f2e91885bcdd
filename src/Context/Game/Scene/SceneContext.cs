using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.Scene
{
    public class SceneStartSignal : Signal
    {
    }

    /// <summary>
    /// The scene context (the scene loading screen): shares SceneModel with every context. It has
    /// no start work.
    /// </summary>
    public class SceneContext : SignalMVCSContext<SceneStartSignal>
    {
        public SceneContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            InjectionBinder.Bind<SceneModel>().ToValue(SceneModel.Instance).CrossContext();
        }
    }
}
