/*
 * Wires the help screen's controls. The background and close button both close the screen, and
 * each tab switches the view to that tab's entries.
 */
using System;
using com.bribevex.SDK.UI;
using UnityEngine;


namespace com.bribevex.Context.Game.Idiom
{

	public class HelpUIMediator : IdiomBaseUIMediator
	{
		[Inject]
		public HelpUIView View { set; get; }

		public override void OnRegister()
		{
			View.OnClickSignal.AddListener(OnClick);
			ViewEventTriggerActions =
				new System.Collections.Generic.Dictionary<EventTriggerListener, Action>
				{
					{
						View.Quit,
						() =>
						{
							UISignalManager.CloseUISignal.Dispatch(View.UIName);
						}
					},
					{
						View.Close,
						() =>
						{
							UISignalManager.CloseUISignal.Dispatch(View.UIName);
						}
					},
				};
			for (int i = 0; i < View.TabbarItems.Length; i++)
			{
				// Each closure captures its own copy of the loop variable, so tab 2 calls
				// ChangeTo(2) rather than the loop's final value.
				int index = i;
				// Dictionary Add throws on a repeated key, so each tab listener must be distinct
				// from the others and from Quit and Close.
				ViewEventTriggerActions.Add
				(
					View.TabbarItems[i],
					() =>
					{
						View.ChangeTo(index);
					}
				);
			}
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
