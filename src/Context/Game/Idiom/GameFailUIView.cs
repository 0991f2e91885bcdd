using System.Collections;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.ChannelSDK;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.Context.Event;
using strange.extensions.signal.impl;
using UnityEngine.Rendering;

namespace com.bribevex.Context.Game.Idiom
{
    public class GameFailUIView : IdiomBaseUIView
    {
        [AutoUIInject("BG/Text")] public Text txt_Level;

        [AutoUIInject("FailBG/Text")] public Text FailBGtxt_Level;

        [AutoUIInject("BG/Exit")] public EventTriggerListener Exit; 

        [AutoUIInject("BG/Close")] public EventTriggerListener Close;
        
        [AutoUIInject("BG/Exit/finger")] public GameObject Finger;
        
        [AutoUIInject("Guide")] public GameObject Guide;
        
        [AutoUIInject("FailBG/Close")] public EventTriggerListener FailBGClose; 
        
        [AutoUIInject("BG")] public GameObject BG;
        [AutoUIInject("FailBG")] public GameObject FailBG;
        [AutoUIInject("BG/GuideMask")] public GameObject GuideMask;

        [AutoUIInject("BG/bg2")] public GameObject bg2;

        [AutoUIInject("FailBG/Restart")] public EventTriggerListener Restart;

        [AutoUIInject("BG/bg3")]
        public GameObject bg3;
        [AutoUIInject("BG/bg3/Item?", 0, 4)]
        public GameObject[] Items4;
        [AutoUIInject("BG/bg3/Item?/Value", 0, 4)]
        public Text[] Items4_Text;
        [AutoUIInject("BG/bg3/Item?/Icon", 0, 4)]
        public Image[] Items4_Icon;

        [AutoUIInject("BG/bg4")]
        public GameObject bg4;
        [AutoUIInject("BG/bg4/Item0/finger")]
        public GameObject FingerItem;
        [AutoUIInject("BG/bg4/Item?", 0, 3)]
        public EventTriggerListener[] Items3_Button;
        [AutoUIInject("BG/bg4/Item?/Value", 0, 3)]
        public Text[] Items3_Text;
        [AutoUIInject("BG/bg4/Item?/Icon", 0, 3)]
        public Image[] Items3_Icon;
        [AutoUIInject("BG/bg4/Item?/Lock", 0, 3)]
        public Image[] Items3_Lock;
        [AutoUIInject("BG/bg4/Item?/Selected", 0, 3)]
        public Image[] Items3_Selected;
        [AutoUIInject("BG/bg4/Item?/Selected1", 0, 3)]
        public Image[] Items3_Selected1;
        [AutoUIInject("FailBG/bg4")]
        public GameObject FailBGbg4;
        [AutoUIInject("FailBG/bg4/Item?", 0, 3)]
        public EventTriggerListener[] FailBGItems3_Button;
        [AutoUIInject("FailBG/bg4/Item?/Value", 0, 3)]
        public Text[] FailBGItems3_Text;
        [AutoUIInject("FailBG/bg4/Item?/Icon", 0, 3)]
        public Image[] FailBGItems3_Icon;
        [AutoUIInject("FailBG/bg4/Item?/Lock", 0, 3)]
        public Image[] FailBGItems3_Lock;
        [AutoUIInject("FailBG/bg4/Item?/Selected", 0, 3)]
        public Image[] FailBGItems3_Selected;
        [AutoUIInject("FailBG/bg4/Item?/Selected1", 0, 3)]
        public Image[] FailBGItems3_Selected1;

        public TableTemplateStage stageInfo;

        public bool[] Selecteds = new bool[3];

        private int[] ids = {12, 13, 14};
        
        private int[] buyIds = {4, 5, 6};

        private bool isFail;

        private int selecIndex;
        
        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            GameFailInit();
        }

        private void GameFailInit()
        {
            // The panel is kept and shown again in either mode, so each mode also shows its own
            // parts and forgets the last choice of items.
            Selecteds = new bool[3];
            if (ShowParams.GetParam<int>(0, -1) == 0)
            {
                bg2.SetActive(false);
                FailBG.SetActive(false);
                BG.SetActive(true);
                bg3.SetActive(true);
                Exit.gameObject.SetActive(true);
                isFail = false;
            }
            else
            {
                FailBG.SetActive(true);
                bg3.SetActive(false);
                Exit.gameObject.SetActive(false);
                BG.SetActive(false);

                isFail = true;
            }

            if (Model.Level == 1)
            {
                GuideMask.SetActive(true);
                Close.gameObject.SetActive(false);
                Finger.SetActive(true);
                FingerItem.SetActive(false);
                Guide.SetActive(false);
                Exit.transform.SetAsLastSibling();
            }
            else if(Model.Level == 7)
            {
                GuideMask.SetActive(true);
                Close.gameObject.SetActive(false);
                Finger.SetActive(false);
                FingerItem.SetActive(true); 
                bg4.transform.SetAsLastSibling();
                Guide.SetActive(true);

                if (Model.GetItemsNumById(ids[0]) < 1)
                    Model.SetItemsNum(ids[0], 1);
            }
            else
            {
                GuideMask.SetActive(false);
                Close.gameObject.SetActive(true);
                Finger.SetActive(false);
                FingerItem.SetActive(false);
                Guide.SetActive(false);
            }
            txt_Level.text = "第" + Model.Level + "关";
            FailBGtxt_Level.text = "第" + Model.Level + "关";

            stageInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStage>(Model.Level);
            
            var count = stageInfo.TargetId.Length;

            for (int i = 0; i < count; i++)
            {
                Items4_Text[i].text = stageInfo.TargetNum[i] + "";
                string spriteId = ManagerMediator.DataManager.GetTableData<TableTemplateTarget>(stageInfo.TargetId[i])
                    .TextureName;
                var width =Items4_Icon[i].transform.localScale.x *  Items4_Icon[i].GetComponent<RectTransform>().sizeDelta.x;
                RSpriteLoader.SetSprite(Items4_Icon[i],spriteId);
                Items4_Icon[i].SetNativeSize();

                Items4_Icon[i].transform.localScale = Vector3.one * width / Items4_Icon[i].GetComponent<RectTransform>().sizeDelta.x;
            }

            for (int i = 0; i < 4; i++)
            {
                Items4[i].SetActive(i < count);
            }


            for (int i = 0; i < ids.Length; i++)
            {
                TableTemplateItem item = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(ids[i]);

                Items3_Text[i].text = Model.GetItemsNumById(ids[i]) + "";
                FailBGItems3_Text[i].text = Model.GetItemsNumById(ids[i]) + "";
                string spriteId = item.SpriteId;
                var width =Items3_Icon[i].transform.localScale.x *  Items3_Icon[i].GetComponent<RectTransform>().sizeDelta.x;
                RSpriteLoader.SetSprite(Items3_Icon[i],spriteId);
                Items3_Icon[i].SetNativeSize();
                Items3_Icon[i].transform.localScale = Vector3.one * width / Items3_Icon[i].GetComponent<RectTransform>().sizeDelta.x;

                RSpriteLoader.SetSprite(FailBGItems3_Icon[i],spriteId);

                Items3_Selected[i].gameObject.SetActive(false);
                Items3_Selected1[i].gameObject.SetActive(false);
                FailBGItems3_Selected[i].gameObject.SetActive(false);
                FailBGItems3_Selected1[i].gameObject.SetActive(false);
                
                if (Model.Level < 7)
                {
                    Items3_Lock[i].gameObject.SetActive(true);
                    Items3_Icon[i].gameObject.SetActive(false);
                    Items3_Text[i].text = "";

                    FailBGItems3_Lock[i].gameObject.SetActive(true);
                    FailBGItems3_Icon[i].gameObject.SetActive(false);
                    FailBGItems3_Text[i].text = "";
                }
                else
                {
                    Items3_Lock[i].gameObject.SetActive(false);
                    FailBGItems3_Lock[i].gameObject.SetActive(false);
                }
            }

            if (isFail)
            {
                ManagerMediator.AudioManager.StopAudio(AudioId.Bgm);
                ManagerMediator.AudioManager.PlayAudio(AudioId.Fail);
            }
        }

        protected override void OnHide()
        {
            base.OnHide();
            Model.RestartCheckRedPackageTime();
            Model.IsNeedShowNative = false;

            #if !UNITY_EDITOR
            if (IdiomSDKManager.isShowNative)
            {
                IdiomSDKManager.cleanNative();
                IdiomSDKManager.loadNative();
            }
			#endif
        }

        public void RefreshEvent()
        {
            for (int i = 0; i < ids.Length; i++)
            {
                Items3_Text[i].text = Model.GetItemsNumById(ids[i])+"";
                FailBGItems3_Text[i].text = Model.GetItemsNumById(ids[i])+"";
            }
        }
        
        public void VideoEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            
            if (Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                Reward();
                return;
            }
                

            #if !UNITY_EDITOR
            if (IdiomSDKManager.isVideoReady(true))
            {
                IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
            }
            else
            {
                IdiomSDKManager.reloadVideo();
            }
            #else
            ShowVideoSuccess();
			#endif
        }
        
        private void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "buyTool");
            
            Reward();
        }
        private void ShowVideoFail()
        {
            
        }

        public void Reward()
        {
            Model.SetItemsNum(ids[selecIndex],1);
            RefreshEvent();
        }

        public void SelectEvent(int index)
        {
            if (Model.Level < 7)
            {
                
                return;
            }
                
            if (Model.GetItemsNumById(ids[index]) <= 0)
            {
                selecIndex = index;
                VideoEvent();
                return;
            }
            
            if (Model.Level == 7)
            {
                GuideMask.transform.SetAsLastSibling();
                FingerItem.SetActive(false);
                Finger.SetActive(true);
                Guide.SetActive(false); 
                Exit.transform.SetAsLastSibling();
            }
            
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            
            Selecteds[index] = !Selecteds[index];

            Items3_Selected[index].gameObject.SetActive(Selecteds[index]);
            Items3_Selected1[index].gameObject.SetActive(Selecteds[index]);
            
            FailBGItems3_Selected[index].gameObject.SetActive(Selecteds[index]);
            FailBGItems3_Selected1[index].gameObject.SetActive(Selecteds[index]);
            
        }
        
        private void ShowExtVideoSuccess()
        {
            AllSDKManager.FullScreenReport("show", "clickContinue");

            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_Quit_Game);
            ManagerMediator.TaskQueueManager.Create(ToString())
                .AddTaskQueue(
                    () =>
                    {
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam {UIName = UIDefine.Name.IdiomLoading});
                    }
                    , 3)
                .AddTaskQueue(
                    () =>
                    {
                        Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomFillInTheBlank);
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam {UIName = UIDefine.Name.IdiomMain, ShowParams = new object[] { true }});
                    }, 1f)
                .Start(() =>
                {
                    Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomLoading);
                });
        }
        public void CloseEvent()
        {  
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            
            if(isFail)
            {
	#if !UNITY_EDITOR
                if(IdiomSDKManager.readyInterstitialAd())
                {
                IdiomSDKManager.showInterstitialAd(ShowExtVideoSuccess);
                }
                else
                {
                    LogManager.Log("====dont have interstitialAd====");
                    IdiomSDKManager.loadInterstitialAd();
                    ShowExtVideoSuccess();
                }
	#else
		    		ShowExtVideoSuccess();
	#endif
            }
        }
        public void ExitEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            GotoMap();
        }

        public void GotoMap()
        {
            var level = Singleton<IdiomModel>.Instance.Level;
            if (Singleton<IdiomModel>.Instance.CheckEnergyLack())
            {
                StartGame(level);
            }
            else
            {
                ManagerMediator.TaskQueueManager.Create(ToString())
                    .AddTaskQueue(
                        () =>
                        {
                            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam
                                { UIName = UIDefine.Name.IdiomLoading });
                        }
                        , 3)
                    .AddTaskQueue(() => { StartGame(level); }, 1f)
                    .Start(() =>
                    {
                        Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomLoading);
                    });
            }
        }

        public void StartGame(int level)
        {
            if (level > Singleton<IdiomModel>.Instance.Level)
            {
                return;
            } 
            else if (Singleton<IdiomModel>.Instance.CheckEnergyLack() && !isFail)
            {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.TiLiUseUp));
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam{UIName =UIDefine.Name.VideoForItem,ShowParams = new object[]{2} });
                return;
            }else if (Singleton<IdiomModel>.Instance.CheckEnergyLack() && isFail)
            { 
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(ManagerMediator.TextDict.GetString(TextDictType.TiLiUseUp));
                Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
                CloseEvent();
                return;
            }
            
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomMain);
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                if (!UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstAnswer)
                {
                    UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.BeginnerGuidFirstAnswer = true;
                    Singleton<IdiomModel>.Instance.SaveData();
                }
                
                if (level == Singleton<IdiomModel>.Instance.Level)
                {
                    Singleton<IdiomModel>.Instance.Level = level;
                    Singleton<IdiomModel>.Instance.CurLevel = level;
                    Singleton<IdiomModel>.Instance.SaveData();
                }
                else if (level < Singleton<IdiomModel>.Instance.Level)
                {
                    Singleton<IdiomModel>.Instance.CurLevel = level;
                }

                Model.SelectItems = Selecteds;
                Singleton<IdiomModel>.Instance.CurrentLevel(() =>
                {
                    Singleton<EventRouterSingle>.Instance.Trigger(EventName.IdiomFillInTheBlank, new ArrayList {level,Selecteds[0], Selecteds[1], Selecteds[2]});
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam {UIName = UIDefine.Name.IdiomFillInTheBlank});
                    for (int i = 0; i < 3; i++)
                    {
                        if (Selecteds[i])
                        {
                            Model.SetItemsNum(ids[i], -1);
                            Model.SetUseItemCount();
                        }
                    }
                });
            }, Singleton<IdiomModel>.Instance.LastLevelIsPass ? 0 : 0);

            if (ManagerMediator.SystemTimeManager.ServerTime / 1000 >= Model.EnergyInfinityTime)
            {
                Singleton<IdiomModel>.Instance.AddEnergy(-6);
            }
            
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
        }

    }


}
