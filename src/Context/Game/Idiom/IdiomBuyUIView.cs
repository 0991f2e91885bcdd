/*
 * Purchase dialog for one item-buy row. The row can be bought with gold or claimed after a
 * rewarded video. Both paths end in showAdSuccess, which reports the reward, closes this dialog
 * and opens the reward screen with the row's items. The video path waits half a second before
 * granting.
 */
using System.Collections;
using System.Collections.Generic;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;


namespace com.bribevex.Context.Game.Idiom
{
	public class IdiomBuyUIView : IdiomBaseUIView
	{
		[AutoUIInject("Quit")]
		public EventTriggerListener Cancel;
		[AutoUIInject("Panel/Buy")]
		public EventTriggerListener Buy;
		[AutoUIInject("Panel/FreeGet")]
		public EventTriggerListener FreeGet;
		[AutoUIInject("Panel/Item/Icon")]
		public Image Icon;
		[AutoUIInject("Panel/Item/Name")]
		public Text Name;
		[AutoUIInject("Panel/Item/Decribe")]
		public Text Decribe;
		[AutoUIInject("Panel/Item/Count/Value")]
		public Text Count;
		[AutoUIInject("Panel/Buy/Value")]
		public Text Price;

		private TableTemplateItemBuy _itemBuyTableRow;

		protected override void InitAfterShow()
		{
			base.InitAfterShow();
		}

		public void BuyEvent()
		{
			// With no row set, buying does nothing.
			if (_itemBuyTableRow == null)
			{
				return;
			}

			// Only a price strictly above the balance is refused. Price 100 with 100 gold succeeds
			// and leaves 0.
			if (_itemBuyTableRow.Price > Model.Gold)
			{
				Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(
					ManagerMediator.TextDict.GetString(TextDictType.GoldNoEnough));
				return;
			}
			Model.Gold -= _itemBuyTableRow.Price;
			// The fill-in-the-blank screen is told to refresh after gold is deducted.
			SignalManager.ViewSignalManager.IdiomFillInTheBlankUIRefreshSignal.Dispatch();
			showAdSuccess();
		}


		public void FreeGetEvent()
		{
			// If no video is ready, nothing happens and the player is not told.
			if(IdiomSDKManager.isVideoReady(true))
				IdiomSDKManager.showVideo(showAdEnd, showAdFail);
		}

		void showAdEnd()
		{
			StartCoroutine(DelayCall());
		}

		IEnumerator DelayCall()
		{
			// The reward waits half a second after the video ends.
			yield return new WaitForSeconds(0.5f);
			showAdSuccess();
			
		}

		void showAdSuccess()
		{
			AllSDKManager.RewardReport("rewardSuccess", "buyEquip");
			Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
			
			// The reward screen gets a leading 0, then the row's (item id, count) pairs, which it
			// credits. With no row it opens with no params, so each slot reads -1 and is hidden.
			Context.UI.OpenUICommand.CommandParam param = new Context.UI.OpenUICommand.CommandParam
			{
				UIName = UI.UIDefine.Name.GetItem
			};
			if (_itemBuyTableRow != null)
			{
				List<object> awards = new List<object> { 0 };
				for (int i = 0; i < _itemBuyTableRow.ItemIds.Length; i++)
				{
					awards.Add(_itemBuyTableRow.ItemIds[i]);
					// Counts are boxed as float because the reward screen reads amounts with
					// GetParam<float>. Ids {4, 7} with counts {2, 1} give [0, 4, 2f, 7, 1f]. Only
					// the first three pairs are shown.
					awards.Add((float)_itemBuyTableRow.ItemNums[i]);
				}
				param.ShowParams = awards.ToArray();
			}
			Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(param);
		}

		private void showAdFail()
		{
			
		}
	}
}
