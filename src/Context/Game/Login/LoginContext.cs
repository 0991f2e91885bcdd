using com.bribevex.Common;
using strange.extensions.signal.impl;
using UnityEngine;

namespace com.bribevex.Context.Game.Login
{
    public class LoginStartSignal : Signal
    {
    }

    /// <summary>
    /// The login context (the login screen): shares LoginModel with every context. It has no
    /// start work.
    /// </summary>
    public class LoginContext : SignalMVCSContext<LoginStartSignal>
    {
        public LoginContext(MonoBehaviour view) : base(view)
        {
        }

        protected override void MapBindings()
        {
            InjectionBinder.Bind<LoginModel>().ToValue(LoginModel.Instance).CrossContext();
        }
    }
}
