/*
 * Boots the game context and defines its command base. GameStartCommand runs a coroutine that
 * binds the common and SDK managers across contexts and starts each feature context with its
 * singleton model. It then initializes and loads every registered model and hooks per-frame ticks
 * and app focus handlers onto GameRoot. Finally it waits for channel data, applies audio settings,
 * and either opens the login UI or goes straight to login. GameBaseCommand gives subclasses an
 * injected GameModel and IGSService, and SendCGMessageCommand receives its parameter object from
 * the service signal.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using System.Collections;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.Activity;
using com.bribevex.Context.Game.Login;
using com.bribevex.Context.Game.Player;
using com.bribevex.Context.Game.Scene;
using com.bribevex.SDK.Http;
using com.bribevex.Context.Game.Idiom;
using System;
using com.bribevex.SDK.Audio;
using com.bribevex.Context.Game.GuangBo;
using com.bribevex.Context.Event;
using com.bribevex.SDK;
using DG.Tweening;
using com.bribevex.SDK.UI;
using EventTriggerListener = com.bribevex.SDK.UI.EventTriggerListener;
using strange.extensions.injector.api;
using com.bribevex.SDK.RedPacket;
using com.bribevex.Context.Game.NewerRedCoin;

namespace com.bribevex.Context.Game 
{
	public abstract class GameBaseCommand : CommandBase
	{
		[Inject]
		public GameModel Model{get;set;}

		[Inject]
		public IGSService Service{get;set;}
	}
	
	public class GameStartCommand : Command
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject ContextView {get;set;}
		
		public override void Execute()
		{
            // 强行启动协程
            ContextEntranceUtils.StaticStartCoroutine(InitContextAsync());
		}
        
		IEnumerator InitContextAsync()
		{
            // Defers the rest to the next frame, so Execute returns before any binding or child
            // context is started.
            yield return null;

			// CrossContext makes these two singleton instances injectable in the child contexts
			// started below, so the bindings have to come before the StartContext calls.
			InjectionBinder.Bind<com.bribevex.Common.CommonManager>().ToValue(com.bribevex.Common.CommonManager.Instance).ToSingleton().CrossContext();
			InjectionBinder.Bind<com.bribevex.SDK.UnitySDKManager>().ToValue(com.bribevex.SDK.UnitySDKManager.Instance).ToSingleton().CrossContext();

            ContextUtils.StartContext<UI.UIRoot>();
            ContextUtils.StartContext<GuangBo.GuangBoRoot>(ContextView.transform, Singleton<GuangBoModel>.Instance);
            ContextUtils.StartContext<Activity.ActivityRoot>(ContextView.transform, Singleton<ActivityModel>.Instance);
            ContextUtils.StartContext<Login.LoginRoot>(ContextView.transform, Singleton<LoginModel>.Instance);
            ContextUtils.StartContext<Player.PlayerRoot>(ContextView.transform, Singleton<PlayerModel>.Instance);
            ContextUtils.StartContext<Scene.SceneRoot>(ContextView.transform, Singleton<SceneModel>.Instance);
            ContextUtils.StartContext<Idiom.IdiomRoot>(ContextView.transform, Singleton<IdiomModel>.Instance);
            ContextUtils.StartContext<NewerRedCoin.NewerRedCoinRoot>(ContextView.transform, Singleton<NewerRedCoinModel>.Instance);
            ManagerMediator.GameRecord.RoleId = 1;
            
            yield return null;

            // Each model gets Init and then OnLoadData. An exception from one model is logged and
            // the loop moves on, so a failing model does not stop the others from initializing.
            foreach (IModelSingleton model in ContextUtils.AllModelSingletons)
			{
				try
				{
                    model.Init();
					model.OnLoadData();
				}
				catch (Exception ex)
				{
					LogManager.LogException(ex);
				}
			}

            ContextRoot<GameRoot, GameContext>.Instance.UpdateEvent += Singleton<UIModel>.Instance.Tick;
            ContextRoot<GameRoot, GameContext>.Instance.UpdateEvent += ContextUtils.TickModel;
            // Broadcast pause and resume follow app focus only when the app config is not flagged
            // as the next version.
            if (!ConfigManager.AppInfoConfig.IsNextVersion())
            {
                ContextRoot<GameRoot, GameContext>.Instance.WhenAppInactive += Singleton<GuangBo.GuangBoModel>.Instance.StopGuangBo;
                ContextRoot<GameRoot, GameContext>.Instance.WhenAppActive += Singleton<GuangBo.GuangBoModel>.Instance.PlayGuangBo;
            }

			// Chaining with yield return keeps login setup inside this coroutine, so it starts
			// only after all models are initialized.
			yield return InitLoginAsync();
        }
		
		IEnumerator InitLoginAsync()
		{
            LogManager.Log("InitLoginAsync");
            if (ManagerMediator.GameRecord.System.IsUploadLogFiles)
            {
                LogManager.LogDataInfo(LogManager.DaDianDefine.InitAfterHotUpdate_1);
                Singleton<CommonManager>.Instance.HttpManager.UploadLogFiles();
            }
            LogManager.Log("InitLoginAsync::UploadLogFiles end");

            // Waits for the channel SDK data coroutine before reading audio settings or opening
            // login.
            yield return ChannelSDKInterfaceGlobal.FeiDouGetData();
            LogManager.Log("getdata success");

            bool isMusicOn = ManagerMediator.GameRecord.System.IsMusicOn;
            bool isSoundEffectOn = ManagerMediator.GameRecord.System.IsSoundEffectOn;
            // The stored settings silence effects and music separately; for example, with music
            // off and effects on, only the Music set is stopped.
            if(!isSoundEffectOn)ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Short, null);
            if (!isMusicOn) ManagerMediator.AudioManager.StopAudio(AudioManager.AudioSetType.Music, null);

            yield return null;

            // When IsAllNotHave is false, the login screen opens only after RedPacketManager
            // reports success, which WaitUntil checks each frame; otherwise GotoLogin is called at
            // once.
            if (!Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                yield return new WaitUntil(() =>
                {
                    return RedPacketManager.IsInitSuccess;
                });

                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam() { UIName = UIDefine.Name.Login });
            }
            else
            {
                // 调用登录命令
                Singleton<LoginModel>.Instance.GotoLogin();
            }
        }
    }

    public class SendCGMessageCommand : GameBaseCommand
    {
        public class CommandParam
        {
            public object Message;

            public Action ResponseCallback;
            
            public bool IgnoreMinSendMessageInterval;
            
            public bool IgnoreReconnect;
        }

        [Inject]
        public CommandParam Param { get; set; }
        
        public override void Execute()
        {
        }
    }
}
