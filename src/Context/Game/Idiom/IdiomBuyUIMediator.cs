/*
 * Wires the buy dialog. Cancel plays the close sound and closes the dialog, while the buy and free
 * buttons hand off to the view's own handlers.
 */
using System;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK.UI;


namespace com.bribevex.Context.Game.Idiom
{

	public class IdiomBuyUIMediator : IdiomBaseUIMediator
	{
		[Inject]
		public IdiomBuyUIView View { set; get; }

		public override void OnRegister()
		{
			View.OnClickSignal.AddListener(OnClick);
			ViewEventTriggerActions =
				new System.Collections.Generic.Dictionary<EventTriggerListener, Action>
				{
					{View.Cancel, () =>
					{
						ManagerMediator.AudioManager.PlayAudio(AudioId.Close, false);
						UISignalManager.CloseUISignal.Dispatch(View.UIName);
					}},
					{View.Buy, () =>
					{
						View.BuyEvent();
					}},
					{View.FreeGet, () =>
					{
						View.FreeGetEvent();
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
