/*
 * Connects the level-win panel's Exit and Next buttons to actions that both close the panel first.
 * Exit then runs the view's exit flow and raises the quit-game event. The click listener added on
 * register is removed on remove.
 */
using UnityEngine;
using com.bribevex.SDK.UI;
using System;
using System.Collections.Generic;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.Common;
using com.bribevex.Context.Event;
using com.bribevex.ChannelSDK;

namespace com.bribevex.Context.Game.Idiom
{
	public class GameWinUIMediator : IdiomBaseUIMediator
	{
		[Inject]
		public GameWinUIView View { get; set; }

		public override void OnRegister()
		{
			View.OnClickSignal.AddListener(OnClick);
			ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
			{
				{View.Exit,()=>{
				// The panel is closed before ExitEvent, which shows an interstitial or goes
				// straight to the loading sequence that opens the main screen.
				UISignalManager.CloseUISignal.Dispatch(View.UIName);
				View.ExitEvent();
				Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_Quit_Game);
				}},
				{View.Next,()=>{
				UISignalManager.CloseUISignal.Dispatch(View.UIName);
				View.NextEvent();
				}},
			};
			base.OnRegister();
		}

		public override void OnRemove()
		{
			base.OnRemove();
			View.OnClickSignal.RemoveListener(OnClick);
			ViewEventTriggerActions = null;
		}
	}
}
