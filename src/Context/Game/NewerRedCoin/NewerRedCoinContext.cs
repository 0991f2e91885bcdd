using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    public class NewerRedCoinStartSignal : Signal
    {
    }

    /// <summary>
    /// The red-coin context (the new player's red-packet coins): shares NewerRedCoinSignalManager
    /// and NewerRedCoinModel with every context and gives GetRedCoin its mediator. It has no start work.
    /// </summary>
    public class NewerRedCoinContext : SignalMVCSContext<NewerRedCoinStartSignal>
    {
        public NewerRedCoinContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            InjectionBinder.Bind<NewerRedCoinSignalManager>().ToValue(NewerRedCoinSignalManager.Instance).CrossContext();
            InjectionBinder.Bind<NewerRedCoinModel>().ToValue(NewerRedCoinModel.Instance).CrossContext();

            MediationBinder.Bind<GetRedCoinUIView>().To<GetRedCoinUIMediator>();
        }
    }
}
