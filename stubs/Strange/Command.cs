// Stand-in for StrangeIoC (replacement written from the game's calls): commands and the command binder, strange.extensions.command.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.signal.impl;

namespace strange.extensions.command.api
{
    public interface ICommandBinding
    {
        /// <summary>Adds a command to run on each dispatch, after those added before it.</summary>
        ICommandBinding To<T>() where T : Command;
        ICommandBinding To(Type commandType);
    }

    public interface ICommandBinder
    {
        /// <summary>Runs the bound commands whenever this signal is dispatched.</summary>
        ICommandBinding Bind(BaseSignal signal);

        /// <summary>Binds the signal type as a singleton of the injection binder and binds that instance.</summary>
        ICommandBinding Bind<TSignal>() where TSignal : BaseSignal;
    }
}

namespace strange.extensions.command.impl
{
    /// <summary>
    /// A unit of work run by a signal: created for each dispatch, injected (the signal's payload
    /// values are injected by their types), then executed.
    /// </summary>
    public abstract class Command
    {
        /// <summary>The injection binder of the context that runs the command.</summary>
        public IInjectionBinder InjectionBinder { get; set; }

        public abstract void Execute();
    }

    public class CommandBinding : ICommandBinding
    {
        internal readonly List<Type> Commands = new List<Type>();

        public ICommandBinding To<T>() where T : Command { return To(typeof(T)); }

        public ICommandBinding To(Type commandType)
        {
            if (!typeof(Command).IsAssignableFrom(commandType))
            {
                throw new ArgumentException(commandType.FullName + " is not a Command");
            }
            Commands.Add(commandType);
            return this;
        }
    }

    public class CommandBinder : ICommandBinder
    {
        private readonly InjectionBinder _injectionBinder;
        private readonly Func<bool> _isAlive;
        private readonly Dictionary<BaseSignal, CommandBinding> _bindings = new Dictionary<BaseSignal, CommandBinding>();

        /// <param name="isAlive">False once the owning context is gone; its bindings then stop listening.</param>
        public CommandBinder(InjectionBinder injectionBinder, Func<bool> isAlive)
        {
            _injectionBinder = injectionBinder;
            _isAlive = isAlive;
        }

        public ICommandBinding Bind(BaseSignal signal)
        {
            CommandBinding binding;
            if (!_bindings.TryGetValue(signal, out binding))
            {
                binding = new CommandBinding();
                _bindings[signal] = binding;
                signal.AddCommandListener(OnDispatch);
            }
            return binding;
        }

        public ICommandBinding Bind<TSignal>() where TSignal : BaseSignal
        {
            if (_injectionBinder.GetBinding(typeof(TSignal), null) == null)
            {
                _injectionBinder.Bind<TSignal>().ToSingleton();
            }
            return Bind(_injectionBinder.GetInstance<TSignal>());
        }

        /// <summary>Stops every bound signal from running this binder's commands.</summary>
        public void UnbindAll()
        {
            foreach (var signal in _bindings.Keys)
            {
                signal.RemoveCommandListener(OnDispatch);
            }
            _bindings.Clear();
        }

        private void OnDispatch(BaseSignal signal, object[] payload)
        {
            if (!_isAlive())
            {
                UnbindAll();
                return;
            }
            CommandBinding binding;
            if (!_bindings.TryGetValue(signal, out binding))
            {
                return;
            }
            var types = signal.GetTypes();
            var values = new Dictionary<Type, object>();
            for (var i = 0; i < types.Length; i++)
            {
                values[types[i]] = payload[i];
            }
            foreach (var type in binding.Commands.ToArray())
            {
                var command = (Command)_injectionBinder.Injector.Construct(type);
                command.InjectionBinder = _injectionBinder;
                _injectionBinder.Injector.Inject(command, values);
                command.Execute();
            }
        }
    }
}
