// Stand-in for StrangeIoC (replacement written from the game's calls): signals, strange.extensions.signal.impl.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.impl
{
    /// <summary>
    /// Keeps a signal's listeners. A dispatch calls the listeners present when it starts, in the
    /// order they were added (a listener is kept once), then the command listeners of the command binder.
    /// </summary>
    public abstract class BaseSignal
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();
        private readonly List<Action<BaseSignal, object[]>> _commandListeners = new List<Action<BaseSignal, object[]>>();

        /// <summary>The payload types, in Dispatch argument order.</summary>
        public abstract Type[] GetTypes();

        public void RemoveAllListeners()
        {
            _listeners.Clear();
        }

        protected void Add(Delegate listener)
        {
            if (listener != null && !_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        protected void Remove(Delegate listener)
        {
            _listeners.Remove(listener);
        }

        protected Delegate[] Listeners()
        {
            return _listeners.ToArray();
        }

        protected void NotifyCommands(params object[] payload)
        {
            foreach (var listener in _commandListeners.ToArray())
            {
                listener(this, payload);
            }
        }

        internal void AddCommandListener(Action<BaseSignal, object[]> listener)
        {
            _commandListeners.Add(listener);
        }

        internal void RemoveCommandListener(Action<BaseSignal, object[]> listener)
        {
            _commandListeners.Remove(listener);
        }
    }

    /// <summary>
    /// StrangeIoC's Signal also has AddOnce, for a listener that runs on the next dispatch only and
    /// is then dropped; this stub offers only AddListener and RemoveListener.
    /// </summary>
    public class Signal : BaseSignal
    {
        public void AddListener(Action listener) { Add(listener); }

        public void RemoveListener(Action listener) { Remove(listener); }

        public override Type[] GetTypes() { return Type.EmptyTypes; }

        public void Dispatch()
        {
            foreach (Action listener in Listeners())
            {
                listener();
            }
            NotifyCommands();
        }
    }

    public class Signal<T> : BaseSignal
    {
        public void AddListener(Action<T> listener) { Add(listener); }

        public void RemoveListener(Action<T> listener) { Remove(listener); }

        public override Type[] GetTypes() { return new[] { typeof(T) }; }

        public void Dispatch(T arg)
        {
            foreach (Action<T> listener in Listeners())
            {
                listener(arg);
            }
            NotifyCommands(arg);
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        public void AddListener(Action<T, U> listener) { Add(listener); }

        public void RemoveListener(Action<T, U> listener) { Remove(listener); }

        public override Type[] GetTypes() { return new[] { typeof(T), typeof(U) }; }

        public void Dispatch(T arg1, U arg2)
        {
            foreach (Action<T, U> listener in Listeners())
            {
                listener(arg1, arg2);
            }
            NotifyCommands(arg1, arg2);
        }
    }
}
