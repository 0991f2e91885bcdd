using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.Player
{
    public class PlayerStartSignal : Signal
    {
    }

    /// <summary>
    /// The player context (the anti-addiction, real-name and privacy-agreement screens): shares
    /// PlayerModel with every context. It has no start work.
    /// </summary>
    public class PlayerContext : SignalMVCSContext<PlayerStartSignal>
    {
        public PlayerContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            InjectionBinder.Bind<PlayerModel>().ToValue(PlayerModel.Instance).CrossContext();
        }
    }
}
