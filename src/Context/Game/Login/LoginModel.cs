using System;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Context.Game.Login
{
    /// <summary>
    /// The login: the role logs in on this device, as there is no login server.
    /// </summary>
    public class LoginModel : Singleton<LoginModel>, IModelSingleton
    {
        public bool IsLoggedIn { get; private set; }

        /// <summary>
        /// Logs the role in: runs every model's login hooks (OnHumanLoginBefore, OnHumanLogin,
        /// OnHumanLoginAfter, each over all models in start order), opens the main screen, then
        /// tells the models the hall is entered. A model whose hook throws is logged and the
        /// others still run. Once logged in, a further call does nothing.
        /// </summary>
        public void GotoLogin()
        {
            if (IsLoggedIn)
            {
                return;
            }
            IsLoggedIn = true;
            var models = ContextUtils.AllModelSingletons;
            RunOnModels(models, model => model.OnHumanLoginBefore());
            RunOnModels(models, model => model.OnHumanLogin());
            RunOnModels(models, model => model.OnHumanLoginAfter());
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.IdiomMain });
            RunOnModels(models, model => model.AfterEnterHallScene());
        }

        private static void RunOnModels(IModelSingleton[] models, Action<IModelSingleton> hook)
        {
            foreach (var model in models)
            {
                try
                {
                    hook(model);
                }
                catch (Exception ex)
                {
                    LogManager.LogException(ex);
                }
            }
        }

        public void Init() { }

        public void Clear()
        {
            IsLoggedIn = false;
        }

        public void OnLoadData() { }

        public void OnHumanLoginBefore() { }

        public void OnHumanLogin() { }

        public void OnHumanLoginAfter() { }

        public void AfterEnterHallScene() { }

        public void Tick(float deltaTimeInSecond) { }
    }
}
