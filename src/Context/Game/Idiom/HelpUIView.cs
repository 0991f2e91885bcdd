/*
 * Help screen with three tabs. It loads the HelpItem prefab once, then fills the scroll content
 * for the chosen tab. ChangeTo clears the old entries and creates one entry for each help row
 * whose TemplateId / 100 equals tab index + 1. currentIndex stops a repeat click on the same tab
 * from rebuilding.
 */
using System.Collections;
using System.Collections.Generic;

using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;


namespace com.bribevex.Context.Game.Idiom
{
	public class HelpUIView : IdiomBaseUIView
	{
        [AutoUIInject("Background")]
		public EventTriggerListener Quit;
        [AutoUIInject("Frame/Close")]
		public EventTriggerListener Close;

        [AutoUIInject("Frame/Center/Tabbar/Help", 0, 3)]
		public EventTriggerListener[] TabbarItems;
        [AutoUIInject("Frame/Center/Tabbar/Help", 0, 3)]
		public Toggle[] TabbarToggles;

        [AutoUIInject("Frame/Center/ScrollView/Viewport/Content")]
		public Transform Content;

		private GameObject PrefabItem;
		/// <summary>
		/// Starts at -1 so the first ChangeTo(0) is never skipped as a repeat.
		/// </summary>
		private int currentIndex = -1;

		/// <summary>
		/// Binds one help entry. When Name2 is empty the second and third name labels are hidden.
		/// Otherwise the third shows Name2.
		/// </summary>
		class HelpItemUIView : AutoInjectUI
		{
            [AutoUIInject("Name/?", 0, 3)]
			public LinkImageText[] TextNames;
            [AutoUIInject("Desc")]
			public LinkImageText TextDesc;
            [AutoUIInject("Icon/Mask/Icon")]
			public Image Icon;

			public void Refresh(HelpUIView view, TableTemplateHelp helpCofnig)
			{
				if (helpCofnig.Name2 == "")
				{
					TextNames[1].gameObject.SetActive(false);
					TextNames[2].gameObject.SetActive(false);
				}
				else
				{
					TextNames[2].text = helpCofnig.Name2;
				}
				TextNames[0].text = helpCofnig.Name1;
				TextDesc.text = helpCofnig.Desc;

				Debug.Log(helpCofnig.SpriteId);
				RSpriteLoader.SetSprite(Icon, helpCofnig.SpriteId);
			}
		}

		protected override void InitAfterShow()
		{
			base.InitAfterShow();
			// Run as a coroutine so the first build waits for the prefab callback.
			StartCoroutine(DelayInit());
		}

		IEnumerator DelayInit()
		{
			RAssetFileLoader<GameObject>.Load(
				Common.PathUtils.CombinePath("Prefabs/UIs", "Idiom/HelpItem"),
				(bOK, go) => { PrefabItem = go as GameObject; },
				false,
				LoaderMode.Sync);
					
			// The build only starts once the load callback has stored the prefab.
			yield return new WaitUntil(() => PrefabItem != null);
			ChangeTo(0);
		}

		public void ChangeTo(int index)
		{
			Debug.LogFormat("当前索引:{0}, 要设置的{1}", currentIndex, index);
			// Clicking the active tab does nothing.
			if (index == currentIndex) return;
			for (int i = 0; i < Content.childCount; i++)
			{
				GameObjectHelper.Destroy(Content.GetChild(i).gameObject);
			}
			currentIndex = index;
			// Scrolls back to the top for the new tab.
			Content.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
			var helpConfigs = ManagerMediator.DataManager.GetTable<TableTemplateHelp>().Values;
            foreach (TableTemplateHelp helpCofnig in helpConfigs)
			{
				// Rows are grouped by hundreds. TemplateId 203 gives 2 and belongs to tab index 1.
				if (helpCofnig.TemplateId / 100 != index + 1) continue;
				GameObject helpItem = GameObject.Instantiate(PrefabItem);
				helpItem.transform.parent = Content;
				// The scale is reset to one after parenting.
				helpItem.transform.localScale = Vector3.one;
				HelpItemUIView helpUI = AutoInjectUI.TouchAutoInjectUI<HelpItemUIView>(helpItem);
				helpUI.Refresh(this, helpCofnig);
			}

		}
	}
}
