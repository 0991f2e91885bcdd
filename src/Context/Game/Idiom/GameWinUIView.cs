using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

using com.bribevex.ChannelSDK;
using com.bribevex.nativecode;

namespace com.bribevex.Context.Game.Idiom
{
    public class GameWinUIView : IdiomBaseUIView
    {
        [AutoUIInject("BG/Text")]
        public Text txt_Level;
        [AutoUIInject("Cat/CatAni")]
        public Transform CatAni;
        [AutoUIInject("Gold")]
        public Transform GoldTo;
        [AutoUIInject("BG/Exit")]
        public EventTriggerListener Exit;
        [AutoUIInject("BG/Next")]
        public EventTriggerListener Next;
        
        [AutoUIInject("BG/Star?/Star", 0, 3)]
        public GameObject[] Star;

        [AutoUIInject("BG/bg3/Item?", 0, 4)]
        public GameObject[] Items4;
        [AutoUIInject("BG/bg3/Item?/Right", 0, 4)]
        public Image[] Items4_Right;
        [AutoUIInject("BG/bg3/Item?/Icon", 0, 4)]
        public Image[] Items4_Icon;

        int giftType = 0;
        int starCount = 0;

        public TableTemplateStage stageInfo;
        
        protected override void InitAfterShow()
        {
            base.InitAfterShow();

            GameWinInit();
        }
        
        private void GameWinInit()
        {
            var level = Model.CurLevel;

            stageInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStage>(Model.CurLevel);
            
            var count = stageInfo.TargetId.Length;


            for (int i = 0; i < count; i++)
            {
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
            
            
            float maxScore=Model.CurMaxScore;
            float currentScore=Model.CurScore;
            
            
            float percentage =currentScore/maxScore;

            if (percentage>=1f)
            {
                starCount = 3;
            }
            else if (percentage>0.7f)
            {
                starCount = 2;
            }
            else if (percentage>0.3f)
            {
                starCount = 1;
            }

            CatAni.GetComponent<SkeletonAnimation>().state.SetAnimation(0,"cg_chenggong"+starCount,true);
            
            txt_Level.text = "第" + level + "关";
            Debug.Log(starCount);

            for (int i = 0; i < 3; i++)
            {
                Star[i].SetActive(i < starCount);
            }
            ManagerMediator.AudioManager.PlayAudio(AudioId.GameWinUI);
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
        public void ExitEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            Model.IsNeedShowNative = false;

            if (Model.Level > 100 && Model.Level % 4 == 0 && IdiomSDKManager.readyInterstitialAd())
            {
                IdiomSDKManager.showInterstitialAd(ShowExtVideoSuccess);
                return;
            }

            LogManager.Log("====dont have interstitialAd====");
            IdiomSDKManager.loadInterstitialAd();
            ShowExtVideoSuccess();
        }

        private void ShowExtVideoSuccess()
        {
            AllSDKManager.FullScreenReport("show", "clickContinue");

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
                    }, 0.1f)
                .Start(() =>
                {
                    Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomLoading);
                });
        }

        public void NextEvent()
        {
        }
		private void ShowAdEnd()
		{
			
		}
        public void GiftEvent(int type)
        {
        }

	    public void ShowVideoEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
#if !UNITY_EDITOR
            if (NativeCodeGlobalInterface.IsDebug() || Singleton<IdiomModel>.Instance.IsAllNotHave)
			{
                OpenGift(giftType);
                return;
			}
                

            if (IdiomSDKManager.isVideoReady(true))
            {
                IdiomSDKManager.showVideo(ShowVideoSuccess, ShowVideoFail);
            }
            else
            {
                IdiomSDKManager.reloadVideo();
            }
#else
            OpenGift(giftType);
#endif
        }

        public void ShowVideoSuccess()
        {
            OpenGift(giftType);
        }
        public void ShowVideoFail()
        {
        }

        public void OpenGift(int type)
        {

        }
    }
}
