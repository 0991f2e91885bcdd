/*
 * Runs the character-selection screen's buttons. On register it subscribes the shared click
 * handler to the view's click signal and builds the listener-to-action map. The map is filled
 * before the base registration runs. Removal reverses this: base removal first, then the click
 * handler is unsubscribed and the map dropped.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class GeXingHuaUIMediator : IdiomBaseUIMediator
    {
        [Inject]
        public GeXingHuaUIView View { get; set; }
        
        public override void OnRegister()
        {
            View.OnClickSignal.AddListener(OnClick);
            // Each listener is the key of its action, so one button cannot appear twice. The view's
            // methods play the button sound themselves.
            ViewEventTriggerActions =
                new System.Collections.Generic.Dictionary<EventTriggerListener, Action>
                {
                    {View.Left, () =>
                    {
                        View.FastBrowes(false);
                    }},
                    {View.Right, () =>
                    {
                        View.FastBrowes(true);
                    }},
                    {View.UnLock, () =>
                    {
                        // The paid unlock button and the free unlock button both call UnLockEvent,
                        // which deducts gold only when the lock row's Type is 2.
                        View.UnLockEvent();
                    }},
                    {View.UnlockFree, () =>
                    {
                        View.UnLockEvent();
                    }},
                    {View.StartBtn, () =>
                    {
                        View.StartEvent();
                    }},
                    {View.Back, () =>
                    {
                        View.BackEvent();
                    }}
                };
            base.OnRegister();
        }
        
        public override void OnRemove()
        {
            base.OnRemove();
            View.OnClickSignal.RemoveListener(OnClick);
            // The map is cleared only after base removal, so the base can still use it while it
            // tears down.
            ViewEventTriggerActions = null;
        }
    }
}
