using System;
using System.Collections.Generic;
using com.bribevex.SDK.UI;
using strange.extensions.mediation.impl;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// Base of the screens' mediators. A subclass fills ViewEventTriggerActions (a button and what
    /// a click on it does) and ArrayViewEventTriggerActions (a row of buttons and what a click does
    /// with the clicked one's index), adds OnClick to its view's OnClickSignal, and then calls
    /// base.OnRegister, which sends the clicks of those buttons to the view.
    /// </summary>
    public class UIMediator : Mediator
    {
        [Inject]
        public UISignalManager UISignalManager { get; set; }

        public Dictionary<EventTriggerListener, Action> ViewEventTriggerActions { get; set; }

        public Dictionary<EventTriggerListener[], Action<int>> ArrayViewEventTriggerActions { get; set; }

        private UIView _view;

        public override void OnRegister()
        {
            _view = GetComponent<UIView>();
            foreach (var listener in Listeners())
            {
                listener.OnClickDelegate = _view.OnClick;
            }
        }

        public override void OnRemove()
        {
            if (_view == null)
            {
                return;
            }
            EventTriggerListener.PointerDelegate viewClick = _view.OnClick;
            foreach (var listener in Listeners())
            {
                if (listener.OnClickDelegate == viewClick)
                {
                    listener.OnClickDelegate = null;
                }
            }
        }

        /// <summary>Runs the action of the clicked button, if it has one.</summary>
        protected void OnClick(EventTriggerListener listener)
        {
            if (listener == null)
            {
                return;
            }
            Action action;
            if (ViewEventTriggerActions != null && ViewEventTriggerActions.TryGetValue(listener, out action))
            {
                action();
                return;
            }
            if (ArrayViewEventTriggerActions == null)
            {
                return;
            }
            foreach (var pair in ArrayViewEventTriggerActions)
            {
                var index = Array.IndexOf(pair.Key, listener);
                if (index >= 0)
                {
                    pair.Value(index);
                    return;
                }
            }
        }

        private IEnumerable<EventTriggerListener> Listeners()
        {
            if (ViewEventTriggerActions != null)
            {
                foreach (var listener in ViewEventTriggerActions.Keys)
                {
                    yield return listener;
                }
            }
            if (ArrayViewEventTriggerActions != null)
            {
                foreach (var listeners in ArrayViewEventTriggerActions.Keys)
                {
                    foreach (var listener in listeners)
                    {
                        if (listener != null)
                        {
                            yield return listener;
                        }
                    }
                }
            }
        }
    }
}
