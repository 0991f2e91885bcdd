using com.bribevex.Common;
using strange.extensions.signal.impl;

namespace com.bribevex.Context.Game.NewerRedCoin
{
    /// <summary>
    /// The red-coin signals; the main screen's mediator refreshes its red-coin parts on them.
    /// </summary>
    public class NewerRedCoinSignalManager : Singleton<NewerRedCoinSignalManager>
    {
        public readonly ViewManager ViewSignalManager = new ViewManager();

        public class ViewManager
        {
            /// <summary>The red-packet coins the player holds.</summary>
            public readonly Signal<long> TowerMainRedPacketMoneySignal = new Signal<long>();
            public readonly Signal RefreshSignRedDotSignal = new Signal();
            public readonly Signal RefreshWalletRedDotSignal = new Signal();
            public readonly Signal RefreshTiXianRedDotSignal = new Signal();
            public readonly Signal RefreshFreeRedDotSignal = new Signal();
            public readonly Signal RefreshVideoRedDotSignal = new Signal();
            /// <summary>The free red packets left.</summary>
            public readonly Signal<int> RefreshFreeRecRedSignal = new Signal<int>();
            /// <summary>The video red packets to collect.</summary>
            public readonly Signal<int> RefreshVideoRecRedSignal = new Signal<int>();
        }
    }
}
