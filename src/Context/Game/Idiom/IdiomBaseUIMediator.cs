/*
 * Base for the game's UI mediators, giving each an injected model and signal manager.
 */
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public abstract class IdiomBaseUIMediator : UIMediator
    {
        [Inject]
        public IdiomModel Model { get; set; }

        [Inject]
        public IdiomSignalManager SignalManager { get; set; }
    }
}
