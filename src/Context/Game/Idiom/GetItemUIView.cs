/*
 * Shows up to three reward slots and credits each shown reward to the model as it opens. Show
 * param 0 sets the panel's vertical position. The value 0 also moves it to 290 and requests a
 * native display. Params 1 to 6 hold (item id, amount) pairs. OnHide clears the model's native
 * flag and reloads the native display if one is showing.
 */
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;


namespace com.bribevex.Context.Game.Idiom
{
	public class GetItemUIView : IdiomBaseUIView
	{
        [AutoUIInject("Quit")]
        public EventTriggerListener Quit;
        [AutoUIInject("BG/Close")]
        public EventTriggerListener Close;
        [AutoUIInject("BG/Items/Item?", 0, 3)]
        public GameObject[] Item;
        [AutoUIInject("BG/Items/Item?", 0, 3)]
        public Image[] img_Item;
        [AutoUIInject("BG/Items/Item?/Value", 0, 3)]
        public Text[] txt_Item;
        [AutoUIInject("BG")]
        public Transform BG;
        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            GetItemInit();
        }
        public void GetItemInit()
        {
            int[] iIDs = new int[3];
            float[] values = new float[3];
            // Param 0 is used directly as the panel's y position. A missing param places it at -1.
            BG.localPosition = new Vector3(0, ShowParams.GetParam<int>(0, -1), 0);
            if (ShowParams.GetParam<int>(0, -1) == 0)
            {
                BG.localPosition = new Vector3(0, 290, 0);
                Model.ShowNative(30);
            }
            for (int i = 0; i < 3; i++)
            {
                // Slot i reads params 2i+1 and 2i+2. Slot 2 reads params 5 and 6.
                iIDs[i] = ShowParams.GetParam<int>(i * 2 + 1, -1);
                values[i] = ShowParams.GetParam<float>(i * 2 + 2, -1);
                // A slot shows only when both its id and amount are non-negative. Missing params
                // read -1 and hide it.
                if (iIDs[i] >= 0 && values[i] >= 0)
                {
                    Item[i].SetActive(true);
                    var templateItem = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(iIDs[i]);
                    // If the item row is missing, the slot is still active but shows nothing and
                    // credits nothing.
                    if (templateItem != null)
                    {
                        RSpriteLoader.SetSprite(img_Item[i], templateItem.BigSpriteId);
                        txt_Item[i].text = values[i].ToString();
                        // Crediting happens during display, so each opening of this screen with
                        // the same params grants the items again.
                        Model.AddItem(iIDs[i], values[i]);
                    }
                }
                else
                {
                    Item[i].SetActive(false);
                }
            }
            ManagerMediator.AudioManager.PlayAudio(AudioId.GetItemUI, false);
        }

        protected override void OnHide()
		{
			base.OnHide();
            Model.IsNeedShowNative = false;
            if (IdiomSDKManager.isShowNative)
            {
                // The native display is cleaned and then loaded again.
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
        }
	}
}
