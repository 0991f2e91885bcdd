/*
 * Base for the game's UI views, giving each the injected IdiomModel and IdiomSignalManager that
 * derived views read and dispatch through.
 */
using UnityEngine;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.SDK.Layout;
using com.bribevex.Context.Event;

namespace com.bribevex.Context.Game.Idiom
{
    public abstract class IdiomBaseUIView : UIView
    {
        [Inject]
        public IdiomModel Model { get; set; }

        [Inject]
        public IdiomSignalManager SignalManager { get; set; }
    }


}
