/*
 * Connects the item panel's Quit and Close buttons to the same action: play the button sound, then
 * close this panel by its UI name. The click listener added on register is removed on remove, and
 * the action map is cleared.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK.UI;
using System;
using System.Collections.Generic;

namespace com.bribevex.Context.Game.Idiom
{
	public class GetItemUIMediator : IdiomBaseUIMediator
	{
		[Inject]
		public GetItemUIView View { get; set; }

		public override void OnRegister()
		{
			View.OnClickSignal.AddListener(OnClick);
			ViewEventTriggerActions = new Dictionary<EventTriggerListener, Action>()
			{
				{View.Quit,()=>{
					ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
					UISignalManager.CloseUISignal.Dispatch(View.UIName);}},
				{View.Close,()=>{
					ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
					UISignalManager.CloseUISignal.Dispatch(View.UIName);}},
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
