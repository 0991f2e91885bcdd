/*
 * Drives the in-level screen of a goal-clearing puzzle round: it shows score, steps, stars and
 * goal counts, plays an animated intro for the stage goals, runs the five skill-item slots at the
 * bottom, and stages the win sequence. Showing the screen calls InitAfterShow, which hides the
 * overlays, grants unlock items and starts the round; once the model reports the current level,
 * Init loads the stage row into the model and InitTarget plays FlyOver, which ends by starting the
 * guide check. Update then polls the model about once every 61 frames to redraw the bars, stars
 * and counters. A slot press goes through ItemsEvent and ItemsShowVideoSuccess into
 * GodItemSelected, and the game-side skill trigger and end events deselect it again, with the
 * trigger also using up one item. Clearing every goal runs TargetClearGame and WaitEffectOver,
 * then either ContinueGameOver on the player's tap or DelayOver after a timeout.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.context.api;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using strange.extensions.signal.impl;
using static com.bribevex.Context.UI.OpenUICommand;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using static com.bribevex.Context.UI.UIDefine;
using com.bribevex.SDK.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.RedPacket;
using static com.bribevex.SDK.RedPacket.RedPacketManager;
using com.bribevex.Context.Event;
using UnityEngine.EventSystems;
using com.bribevex.Context.Game3D;
using System;
using DG.Tweening;
using com.bribevex.ChannelSDK;
using com.bribevex.SDK.Http;
using com.bribevex.Context.Game.Activity;
using Spine;
using Spine.Unity;
using com.bribevex.nativecode;

namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// The Model member used throughout is not declared here, so it comes from IdiomBaseUIView.
    /// Array fields share one slot index with the loops below: 0 to 1 for the two-slot goal panel,
    /// 0 to 3 for the four-slot panel and the intro icons, and 0 to 4 for the bottom item slots.
    /// </summary>
    public class IdiomFillInTheBlankUIView : IdiomBaseUIView
    {              
        [AutoUIInject("Upper/Gold/Value")]
        public Text txt_Gold;
        [AutoUIInject("Upper/RedPacket/Value")]
        public Text txt_Money;
        [AutoUIInject("Upper/RedPacket")]
        public EventTriggerListener RedPacket;
        [AutoUIInject("Upper/PassRedPacket")]
        public EventTriggerListener PassRedPacket;
        [AutoUIInject("Lower/Bg/Pause")]
        public EventTriggerListener Pause;
        /// <summary>
        /// The three reward fields point at the same child and differ only in which component they
        /// take from it.
        /// </summary>
        [AutoUIInject("reward")]
        public com.bribevex.SDK.Tween Tween_reward;
        [AutoUIInject("reward")]
        public RectTransform TweenRectTransform;
        [AutoUIInject("reward")]
        public Image img_Reward;
        [AutoUIInject("Upper/Slider/Animals")]
        public Transform Animals;
        [AutoUIInject("Combo")]
        public GameObject Combol;

        [AutoUIInject("Upper/Slider/num")]
        public Text txt_TimeCountdown;
        [AutoUIInject("Upper/Slider/Fill")]
        public Image LevelProgress;
        /// <summary>
        /// Three star markers for the level bar. Update lights them in order, at 30%, above 70% and
        /// at 100% of the target score.
        /// </summary>
        [AutoUIInject("Upper/Slider/Fill/Star_?/open", 0, 3)]
        public GameObject[] obj_Stars; 

        [AutoUIInject("Upper/GameLevel/num")]
        public Text txt_GameLevel;
        [AutoUIInject("Upper/GameLevel/score")]
        public Text score_GameLevel;
        [AutoUIInject("Upper/Slider/bg/num")]
        public Text txt_step;        
        [AutoUIInject("Upper/Slider/target2")]
        public GameObject target2;

        /// <summary>
        /// Two-slot goal panel, used when the stage has one or two targets. Each slot has an icon,
        /// a remaining count and a check mark that is shown once the count reaches zero.
        /// </summary>
        [AutoUIInject("Upper/Slider/target2/item?", 0, 2)]
        public GameObject[] Items2Obj;
        [AutoUIInject("Upper/Slider/target2/item?/Icon", 0, 2)]
        public Image[] Items2;
        [AutoUIInject("Upper/Slider/target2/item?/text", 0, 2)]
        public Text[] Items2_Text;
        [AutoUIInject("Upper/Slider/target2/item?/right", 0, 2)]
        public GameObject[] Items2_Right;
        
        [AutoUIInject("Upper/Slider/target4")]
        public GameObject target4;

        /// <summary>
        /// Four-slot goal panel, used when the stage has more than two targets. Slots beyond the
        /// target count are hidden in FlyOver.
        /// </summary>
        [AutoUIInject("Upper/Slider/target4/item?", 0, 4)]
        public GameObject[] Items4Obj;
        [AutoUIInject("Upper/Slider/target4/item?/Icon", 0, 4)]
        public Image[] Items4;
        [AutoUIInject("Upper/Slider/target4/item?/text", 0, 4)]
        public Text[] Items4_Text;
        [AutoUIInject("Upper/Slider/target4/item?/right", 0, 4)]
        public GameObject[] Items4_Right;

        [AutoUIInject("Combo/progress")]
        public Slider ComboProgress;
        [AutoUIInject("TargetMask")]
        public GameObject TargetMask;
        [AutoUIInject("TargetMask/Fly")]
        public GameObject FlyBG;
        [AutoUIInject("TargetMask/Fly/cat")]
        public GameObject FlyCat;
        [AutoUIInject("TargetMask/Fly/cat/text")]
        public GameObject FlyCatText;
        [AutoUIInject("TargetMask/BG")]
        public GameObject ItemsBG;
        /// <summary>
        /// Intro goal icons. FlyOver fills up to four of them from the stage row and flies each one
        /// to its slot in the top bar.
        /// </summary>
        [AutoUIInject("TargetMask/BG/Item?", 0, 4)]
        public GameObject[] Items;
        [AutoUIInject("TargetMask/BG/Item?/Value", 0, 4)]
        public Text[] Items_Text;
        [AutoUIInject("TargetMask/BG/Item?/Icon", 0, 4)]
        public Image[] Items_Icon;
        [AutoUIInject("Lower")]
        public GameObject Panel;
        [AutoUIInject("Upper")]
        public GameObject PanelUp;
        /// <summary>
        /// Same object as PanelUp. It is lowered by 50 units on notched screens before the
        /// broadcast column is aligned to it.
        /// </summary>
        [AutoUIInject("Upper")]
        public RectTransform Upper;
        [AutoUIInject("Lower/SkinAnimal")]
        public EventTriggerListener SkinAnimal;
        [AutoUIInject("Lower/SkinBG")]
        public EventTriggerListener SkinBG;       
        /// <summary>
        /// Bottom item slots. Index i maps to item id ids[i], to unlock level unlockIds[i] and to
        /// the skill chosen in ItemsShowVideoSuccess.
        /// </summary>
        [AutoUIInject("Lower/Bg/Item?/Icon", 0, 5)]
        public EventTriggerListener[] ItemsButton;
        [AutoUIInject("Lower/Bg/Item?/Icon/Number/Value", 0, 5)]
        public Text[] ItemsNum;
        [AutoUIInject("Lower/Bg/Item?/Icon/Get", 0, 5)]
        public EventTriggerListener[] ItemsGet;
        [AutoUIInject("Lower/Bg/Item?/Icon/Number", 0, 5)]
        public GameObject[] obj_ItemsNumber;
        [AutoUIInject("Lower/Bg/Item?/Lock", 0, 5)]
        public GameObject[] obj_ItemsLock;
        [AutoUIInject("Lower/Bg/Item?/Icon", 0, 5)]
        public GameObject[] obj_ItemsUnLock;
        [AutoUIInject("Lower/Bg/GuideArw")]
        public GameObject GuideArw;
        [AutoUIInject("Upper/Slider/GuideUpArw")]
        public GameObject GuideUpArw;
        [AutoUIInject("PassRedPacketView")]
        public GameObject PassRedPacketView;
        [AutoUIInject("PassRedPacketView/GetRedPacket")]
        public EventTriggerListener GetRedPacket;
        [AutoUIInject("PassRedPacketView/GoToAnswer")]
        public EventTriggerListener PassRedPacketGoToSnswer;
        [AutoUIInject("Lower/RedPacketButtonElementView")]
        public RedPacketButtonElementView RedPacketButtonView;

        [AutoUIInject("GotoLevel")]
        public EventTriggerListener GotoLevel;
        [AutoUIInject("LevelInputField")]
        public InputField LevelInputField;
        [AutoUIInject("Upper/Return")]
        public EventTriggerListener Return;
        [AutoUIInject("IdiomReward")]
        public GameObject IdiomReward;
        [AutoUIInject("IdiomReward/Reward")]
        public EventTriggerListener BublleButton;
        [AutoUIInject("IdiomGold")]
        public GameObject IdiomGold;
        [AutoUIInject("IdiomGold/Reward")]
        public EventTriggerListener GoldButton;
        [AutoUIInject("Upper/Phone")]
        public EventTriggerListener Phone;
        [AutoUIInject("Upper/Phone/RedDot")]
        public GameObject PhoneRedDot;
        [AutoUIInject("Upper/Phone/RedDot/Times")]
        public Text PhoneTimes;
        [AutoUIInject("Upper/IdiomRed")]
        public GameObject IdiomRed;
        [AutoUIInject("Upper/IdiomRed/Reward")]
        public EventTriggerListener RedButton;
        [AutoUIInject("Upper/IdiomRed/Reward/Fill")]
        public Image FillImage;
        [AutoUIInject("Upper/IdiomRed/Reward/Text")]
        public Text RedText; 
        [AutoUIInject("Lower/Bg")]
        public Transform BottomBG;

        [AutoUIInject("Upper/Mask")]
        public GameObject UpMask;
        [AutoUIInject("Lower/Bg/Mask")]
        public GameObject LowMask;
        [AutoUIInject("Upper/GodDesc")]
        public GameObject GodDesc;
        [AutoUIInject("Upper/GodDesc/Name")]
        public Text GodNameText;
        [AutoUIInject("Upper/GodDesc/Desc")]
        public Text GodDescText;
        [AutoUIInject("Upper/GodDesc/Icon")]
        public Image GodIconImage;
        [AutoUIInject("Guide")]
        public GameObject GuidePanel;
        [AutoUIInject("Guide/Desc")]
        public Text GuideText;
        [AutoUIInject("OverMask")]
        public GameObject OverMask;
        [AutoUIInject("OverMask/Continue")]
        public Text Continue;
        [AutoUIInject("OverMask/Continue")]
        public EventTriggerListener ContinueBtn;
        [AutoUIInject("OverMask/Animals")]
        public Transform OverAnimals;

        [AutoUIInject("GuideButton")]
        public GameObject GuideButton;
        [AutoUIInject("GuideButton/Desc")]
        public Text GuideButtonText;
        [AutoUIInject("GuideButton/OK")]
        public EventTriggerListener GuideOK;

        [AutoUIInject("GuideDesc")]
        public GameObject GuideDesc;
        [AutoUIInject("GuideDesc/Desc")]
        public Text GuideDescText;
        [AutoUIInject("GuideDesc/Bg")]
        public Image GuideBg;
        [AutoUIInject("GuideDesc")]
        public EventTriggerListener GuideDescButton;
        
        [AutoUIInject("GuideFinger")]
        public Transform GuideFinger;
        [AutoUIInject("Effect")]
        public GameObject IdiomEffect;
        


        /// <summary>
        /// When Data is set, Init stops right after resetting the red packet timer and the success
        /// flag, so no stage is loaded and no intro plays.
        /// </summary>
        public IdiomData Data = null;
        

        /// <summary>
        /// Seconds left on the combo meter. It starts at -1, so Update keeps Combol hidden until
        /// CubeCombo sets it to Utils.ComboTime, and Update then counts it down to 0.
        /// </summary>
        private float comboTime = -1;
        /// <summary>
        /// Frame counter for the throttled refresh in Update. Starting at -2 makes the first frame
        /// refresh at once (it becomes -1, which is below 0). After that a refresh runs whenever it
        /// passes 60, which is every 61st frame.
        /// </summary>
        private int waitTimes = -2;
        /// <summary>
        /// Item id held by each bottom slot. For example, slot 2 holds item 10 and selects the UFO
        /// skill.
        /// </summary>
        private int[] ids = new int[5] { 4, 9, 10, 3, 8 };
        /// <summary>
        /// Level at which each slot unlocks. Init locks slot i while Model.Level is below
        /// unlockIds[i], and InitAfterShow gives one free item when CurLevel equals it exactly.
        /// </summary>
        private int[] unlockIds = new int[5] { 8, 12, 13, 17, 20 };
        private int[] buyIds = new int[5] { 7, 8, 9, 10, 11};
        /// <summary>
        /// IsGameOver returns this flag. WaitEffectOver sets it and Init clears it. While it is
        /// set, item presses, pause and a second goal clear are ignored.
        /// </summary>
        public bool _isSuccess = false;//是否玩游戏成功
        int redTime = -1;

        float lastComboTime = 0; //上次连击时间
        int lastComboCount = 0;   //上次连击次数
        int timeCountdown = 0;
        /// <summary>
        /// Number of stars lit so far, from 0 to 3. Update tests only the threshold of the next
        /// star, so the stars always light in order.
        /// </summary>
        int starCountdown = 0;
        bool isPause = false; //是否暂停

        bool resetRed = false; //重置红包
        /// <summary>
        /// Slot index (0 to 4), not an item id. GodSkillTriggerHandler takes one item from
        /// ids[usedItemId].
        /// </summary>
        int usedItemId = 0; //正在使用的道具
        /// <summary>
        /// Slot index that BuyReward adds one item to.
        /// </summary>
        int buyItemId = 0; //正在购买的道具
        /// <summary>
        /// Whether a skill is currently selected. GodItemSelected acts only when this value
        /// changes.
        /// </summary>
        bool godState = false;
        public TableTemplateGuide GuideInfo;
        /// <summary>
        /// Stage table row for Model.CurLevel, loaded in Init. FlyOver and SetItem read its target
        /// lists, and SetItem skips the goal panels while it is null.
        /// </summary>
        public TableTemplateStage stageInfo = null;
        /// <summary>
        /// Selection effect spawned when a skill is chosen. It is destroyed after the deselect
        /// slide ends or when the panels are hidden.
        /// </summary>
        GameObject godItemSelected = null;
        /// <summary>
        /// Runs on each show. It hides every overlay and guide element, leaves the target mask on
        /// for the intro, refreshes the phone badge, grants unlock items, then calls SetItem and
        /// StartGame. Init is queued through Model.CurrentLevel's callback, so stage loading waits
        /// for the model to report the level.
        /// </summary>
        protected override void InitAfterShow() {
            base.InitAfterShow(Singleton<IdiomModel>.Instance.IsAllNotHave);
            if (ManagerMediator.ScreenDevice.IsNotchInScreen)
            {
                Upper.localPosition = Upper.localPosition + new Vector3(0, -50, 0);
            }
            Singleton<UIModel>.Instance.GuangBoColumn.transform.localPosition = Upper.transform.localPosition + new Vector3(0, 0, 0);
            Model.guideFinger = this.GuideFinger;
            // Init is started through the shared static coroutine helper inside the callback, so
            // it runs only after the model has the current level.
            Model.CurrentLevel(() => {                
                ContextEntranceUtils.StaticStartCoroutine(this.Init());
            });
            Return.gameObject.SetActive(false);
            TweenRectTransform.gameObject.SetActive(false);
            IdiomReward.SetActive(false);
            IdiomGold.SetActive(false);
            IdiomEffect.SetActive(false);
            GuideButton.SetActive(false);
            GuideDesc.SetActive(false);
            GuideArw.SetActive(false);
            GuideUpArw.SetActive(false);
            OverMask.SetActive(false);
            target4.SetActive(false);
            target2.SetActive(false);
            TargetMask.SetActive(true);
            IdiomRed.SetActive(false);
            GameObjectHelper.SetActiveSilent(GotoLevel.gameObject, false);
            GameObjectHelper.SetActiveSilent(LevelInputField.gameObject, false);

            GameObjectHelper.SetActiveSilent(PassRedPacket.gameObject, false);
            RefreshPhone(); //手机
            
            // Gives a one-item start when the current level is exactly a slot's unlock level. For
            // example, on level 12 slot 1 gets one of item 9 if the player has none; an existing
            // stock is left unchanged.
            for (int i = 0; i < 5; i++)
            {
                if (unlockIds[i] == Model.CurLevel)
                {//解锁道具
                    if (Model.GetItemsNumById(ids[i]) < 1)
                    {//如果没有道具 设置为1
                        Model.SetItemsNum(ids[i], 1);
                    }
                }
            }
            SetItem();
            StartGame();
            // Slot 2 is the UFO slot in ItemsShowVideoSuccess, so its world position is kept for
            // the model.
            Model.UFOPos = ItemsButton[2].transform.position;
        }

        /// <summary>
        /// The screen is kept once made and EventRouterSingle never drops a listener, so the skill
        /// end and trigger events are listened for once, when the view wakes, not on every show.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_GodSkillEnd, GodSkillEndHandler);

            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_GodSkillTrigger, GodSkillTriggerHandler);
        }



        /// <summary>
        /// Resets the stars, pause flag and score for a new round, and loads the selected head
        /// character into the top bar.
        /// </summary>
        public void StartGame()
        {
            Model.IsInGame = true;
            starCountdown = 0;
            isPause = false;
            for (int i = 0; i < 3; i++)
            {
                obj_Stars[i].SetActive(false);
            }

            // The head prefab is chosen by Model.SelectBall. A value of 3, for example, loads
            // Prefabs/Game3D/Head3.prefab under Animals, which then loops the "daiji" animation.
            RInstancePrefabLoader.Load(string.Format("Prefabs/Game3D/Head{0}.prefab", Model.SelectBall), true, Animals, (bool ok, UnityEngine.Object go1) => {
                if (ok)
                {
                    Model.kcDog = (GameObject)go1;
                    Model.PlayKCDog("daiji", true);
                }
            });

            // Target score is level times 1000, or times 500 below level 6: level 5 needs 2500 and
            // level 6 needs 6000. Update divides CurScore by this value for the progress bar and
            // the star thresholds.
            int addScore = 1000;
            if (Model.CurLevel < 6) {
                addScore = 500;
            }
            Singleton<IdiomModel>.Instance.CurScore = 0;
            Singleton<IdiomModel>.Instance.CurMaxScore = Model.CurLevel * addScore;
        }

        /// <summary>Start position and scale of the intro's banner, goal panel and goal icons.</summary>
        private Vector3[][] flyStarts;

        /// <summary>
        /// Plays the intro on the flying banner. FlyOver reads stageInfo, so Init must load it
        /// before this runs.
        /// </summary>
        public void InitTarget()
        {
            StartCoroutine(FlyOver(this.FlyBG));            
        }

        /// <summary>
        /// Intro sequence, about 4.2 s: the banner slides in, the goal icons fly to their slots in
        /// the top bar, and then the goal panel matching the goal count is filled and the guide
        /// check starts. The screen is kept and shown again, so the banner and the goal icons are not
        /// destroyed at the end (the target mask hides them) and each intro puts them back where
        /// the first one found them.
        /// </summary>
        IEnumerator FlyOver(GameObject banner)
        {
            Transform[] parts = { banner.transform, ItemsBG.transform, Items[0].transform, Items[1].transform, Items[2].transform, Items[3].transform };
            flyStarts = flyStarts ?? Array.ConvertAll(parts, part => new[] { part.position, part.localScale });
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i].position = flyStarts[i][0];
                parts[i].localScale = flyStarts[i][1];
            }
            FlyCat.SetActive(false);
            // The cat image and text are faded to zero almost at once so that the later 0.5 s
            // fade-in starts from transparent.
            this.FlyCat.transform.GetComponent<Image>().DOFade(0, 0.02f); ;
            this.FlyCatText.transform.GetComponent<LinkImageText>().DOFade(0, 0.02f);

            // The target count decides both how many intro icons are used and which top panel
            // receives them: one or two targets use the two-slot panel, three or four use the
            // four-slot panel.
            int leng = stageInfo.TargetId.Length;
            for (int i = 0; i < leng; i++)
            {
                Items[i].SetActive(true);
                Items_Text[i].text = stageInfo.TargetNum[i] + "";
                string texName = ManagerMediator.DataManager.GetTableData<TableTemplateTarget>(stageInfo.TargetId[i]).TextureName;
                var orderScale = Items_Icon[i].transform.localScale;
                var orderSize = Items_Icon[i].GetComponent<RectTransform>().sizeDelta;
                RSpriteLoader.SetSprite(Items_Icon[i], texName, false);
                Vector3 pos;
                if (leng > 2)
                {
                    pos = this.Items4[i].transform.position;
                }
                else
                {
                    pos = this.Items2[i].transform.position;
                }
                // Each icon runs its own FlyTarget coroutine, so all icons move at the same time
                // while the banner sequence below continues.
                StartCoroutine(FlyTarget(this.Items[i], pos));
            }
            // Intro icons beyond the target count are hidden. With two targets, Items[2] and
            // Items[3] stay off.
            for(int i = leng; i < 4; i++)
            {
                Items[i].SetActive(false);
            }

            // Timeline from here: at 0 s the banner moves to x -3 and the goal panel to x 0; at
            // 0.5 s the banner moves to -2.5; at 1.0 s it moves to 1.1 with the first start sound;
            // at 1.5 s the cat fades in; at 2.9 s the cat hides and the banner leaves for (8, 0,
            // 0); at 3.7 s the music starts and the mask drops.
            var stpos = banner.transform.position;
            banner.transform.DOMove(new Vector3(-3f, stpos.y, stpos.z), 0.5f).SetEase(Ease.OutSine);

            var tpos = ItemsBG.transform.position;
            ItemsBG.transform.DOMove(new Vector3(0f, tpos.y, tpos.z), 1.7f);

            yield return new WaitForSeconds(0.5f);
            banner.transform.DOMove(new Vector3(-2.5f, stpos.y, stpos.z), 0.5f);

            yield return new WaitForSeconds(0.5f);
            banner.transform.DOMove(new Vector3(1.1f, stpos.y, stpos.z), 0.3f).SetEase(Ease.InCubic);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Start1);

            yield return new WaitForSeconds(0.5f);
            FlyCat.SetActive(true);
            this.FlyCat.transform.GetComponent<Image>().DOFade(1, 0.5f);
            this.FlyCatText.transform.GetComponent<LinkImageText>().DOFade(1, 0.5f);

            yield return new WaitForSeconds(1.4f);
            FlyCat.SetActive(false);

            banner.transform.DOMove(new Vector3(8f, 0, 0), 0.5f);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Start3);

            yield return new WaitForSeconds(0.8f);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Bgm);
            TargetMask.SetActive(false);

            // itemGold is 4 on levels 7 and 8 and -1 on every other level. It is sent with the
            // selected items and a fixed -1 in the Game3D_Itmes event.
            int itemGold = Model.CurLevel == 7 ? 4 : -1;
            if (Model.CurLevel == 8)
            {
                itemGold = 4;
            }
            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_Itmes, new ArrayList { Model.SelectItems, -1, itemGold });

            if (stageInfo != null) {
                // Fills the panel the intro icons flew to. A target with a count left shows the
                // number; a target already at zero shows its check mark and an empty label.
                if (leng > 2)
                {
                    target2.SetActive(false);
                    target4.SetActive(true);
                    for (int i = 0; i < leng; i++)
                    {
                        if (Model.TargetNums[i] > 0)
                        {
                            Items4_Right[i].SetActive(false);
                            Items4_Text[i].text = Model.TargetNums[i] + "";
                        }
                        else
                        {
                            Items4_Right[i].SetActive(true);
                            Items4_Text[i].text = "";
                        }
                        string texName = ManagerMediator.DataManager.GetTableData<TableTemplateTarget>(stageInfo.TargetId[i]).TextureName;
                        var orderScale = Items4[i].transform.localScale;
                        var orderSize = Items4[i].GetComponent<RectTransform>().sizeDelta;
                        RSpriteLoader.SetSprite(Items4[i], texName, false);
                        // Stores each slot's screen position by target index in the model, taken
                        // from the main camera at this moment.
                        Model.TargetPos[i] = Camera.main.WorldToScreenPoint(this.Items4[i].transform.position);
                    }
                    // Shows only the used slots. With three targets, slots 0 to 2 are shown and
                    // slot 3 is hidden.
                    for (int i = 0; i < 4; i++)
                    {
                        Items4Obj[i].gameObject.SetActive(i < leng);
                    }
                }
                else
                {
                    target4.SetActive(false);
                    target2.SetActive(true);

                    for (int i = 0; i < leng; i++)
                    {
                        if (Model.TargetNums[i] > 0)
                        {
                            Items2_Right[i].SetActive(false);
                            Items2_Text[i].text = Model.TargetNums[i] + "";
                        }
                        else
                        {
                            Items2_Right[i].SetActive(true);
                            Items2_Text[i].text = "";
                        }
                        string texName = ManagerMediator.DataManager.GetTableData<TableTemplateTarget>(stageInfo.TargetId[i]).TextureName;
                        var orderScale = Items2[i].transform.localScale;
                        var orderSize = Items2[i].GetComponent<RectTransform>().sizeDelta;
                        RSpriteLoader.SetSprite(Items2[i], texName, false);
                        Model.TargetPos[i] = Camera.main.WorldToScreenPoint(this.Items2[i].transform.position);
                    }
                    // The two-slot panel shows its used slots and hides an unused second slot here;
                    // the four-slot panel does the same in the branch above.
                    for (int i = 0; i < 2; i++)
                    {
                        Items2Obj[i].gameObject.SetActive(i < leng);
                    }
                }
            }
            // The guide check starts only after the intro, so guide steps never appear over the
            // banner.
            Model.CheckGuideStep();//checkGuide
        }

        /// <summary>
        /// Each goal icon wobbles at 1.5 s, then curves to its slot and shrinks at 2.9 s. At the
        /// end of that one-second move a collect effect plays at the slot.
        /// </summary>
        IEnumerator FlyTarget(GameObject icon, Vector3 pos)
        {
            yield return new WaitForSeconds(1.5f);
            icon.transform.DOPunchRotation(new Vector3(0, 0, -20), 1.2f, 10, 1);

            yield return new WaitForSeconds(1.4f);
            // The path bends through a point 2 units right of and 1 unit above the icon's current
            // position, using the slot's z, and ends on the slot.
            var midPoint = icon.transform.position;
            midPoint = new Vector3(midPoint.x + 2f, midPoint.y + 1f, pos.z);
            icon.transform.DOPath(new Vector3[] { midPoint, pos }, 1f, PathType.CatmullRom, PathMode.Full3D, 10);

            icon.transform.DOScale(0.6f, 1f);

            yield return new WaitForSeconds(1f);
            ManagerMediator.AudioManager.PlayAudio(AudioId.Start2);
            // The collect effect is spawned in GameController's effects layer and moved onto the
            // slot once the load succeeds.
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_mofadai_shouji.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (bool ok, UnityEngine.Object go1) => {
                if (ok)
                {
                    var effect = (GameObject)go1;
                    effect.transform.position = pos;
                }
            });
        }
        

        /// <summary>
        /// Opens the win screen, then records the level's stars and the pass count in the model.
        /// </summary>
        public void ContinueGame()
        {
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam() { UIName = UIDefine.Name.GameWin });            
            Model.SetLevelStarDictionary(Model.CurLevel);
            Model.SetPassCount();
        }

        /// <summary>
        /// Once the success flag is set, any further goal-clear calls return here.
        /// </summary>
        public void TargetClearGame() {
            if (IsGameOver()) {
                return;
            }
            StartCoroutine(WaitEffectOver());
        }
        /// <summary>
        /// Switches the game to GameOver and waits until GameController reports that it can end. It
        /// then stops the music, waits one second, shows the end mask, sets the success flag,
        /// slides the bottom bar 2 units down over 1.5 s, plays the result cat's "jiesuan"
        /// animation, and starts the 3.3 s timer kept in idleCor.
        /// </summary>
        IEnumerator WaitEffectOver()
        {
            SingletonMonoBehaviour<GameController>.Instance.ChangeGameState(GameStates.GameOver, true);
            yield return new WaitUntil(SingletonMonoBehaviour<GameController>.Instance.CanGameOver);
            ManagerMediator.AudioManager.StopAudio(AudioId.Bgm);
            yield return new WaitForSeconds(1f);
            OverMask.SetActive(true);
            _isSuccess = true;
            BottomBG.DOMove(BottomBG.position + new Vector3(0, -2, 0), 1.5f);
            RInstancePrefabLoader.Load("Prefabs/Game3D/ResultCat.prefab", true, OverAnimals, (bool ok, UnityEngine.Object go1) => {
                if (ok)
                {
                    var resultCat = (GameObject)go1;
                    resultCat.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "jiesuan", false);
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Complete);
                }
            });
            idleCor = DelayOver();
            StartCoroutine(idleCor);
        }

        /// <summary>
        /// Player's continue from the end mask. It cancels the timer, raises the direct-win event,
        /// adds a bonus for unused steps and opens the win screen.
        /// </summary>
        public void ContinueGameOver()
        {
            StopCoroutine(idleCor);
            OverMask.SetActive(false);
            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_WIN_DIRECT);
            // Bonus is steps left times 80 times (1 + 0.5 × level), truncated to an integer. For
            // example, 3 steps on level 4 gives 3 × 80 × 3 = 720.
            int add = (int)(Model.StepLeft * 8 * 10 * (1 + 0.5f * Model.CurLevel));
            Model.CalcScore(true, add);
            ContinueGame();
        }

        IEnumerator idleCor;
        /// <summary>
        /// If the player does not continue within 3.3 s, the mask is hidden and the target-clear
        /// event is raised instead of the win path above.
        /// </summary>
        IEnumerator DelayOver()
        {
            yield return new WaitForSeconds(3.3f);
            OverMask.SetActive(false);
            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_TargetClear);
        }

        public void QuitGame()
        {
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam() { UIName = UIDefine.Name.IdiomGetSomethingSuccess });
        }

        /// <summary>
        /// The badge count is the stored draw count plus one if the phone sign time is not today.
        /// For example, 2 draws and no sign-in today shows 3. The wobble and red dot are on when
        /// either part applies; otherwise the wobble stops, the rotation is reset to zero and the
        /// dot is hidden.
        /// </summary>
        public void RefreshPhone()
        {
			if(!ConfigManager.AppInfoConfig.IsNextVersion())
			{
				bool isToday = ManagerMediator.SystemTimeManager.IsToday(Singleton<ActivityModel>.Instance.phoneSignMs);
				PhoneTimes.text = (Singleton<ActivityModel>.Instance.HaveChouJiangTimes + (isToday ? 0 : 1)) + "";
				//没签到或者有可抽奖次数，展示红点
				if(Singleton<ActivityModel>.Instance.HaveChouJiangTimes > 0 || !isToday)
				{
					Phone.GetComponent<UnityEngine.Animation>().Play();
					GameObjectHelper.SetActiveSilent(PhoneRedDot, true);
				}
				else {
					Phone.GetComponent<UnityEngine.Animation>().Stop();
					Phone.transform.localRotation = Quaternion.Euler(0, 0, 0);
					GameObjectHelper.SetActiveSilent(PhoneRedDot, false);
				}
			}
        }

        public void QipaoRefresh()
        {
        }        
        /// <summary>
        /// Fits the orthographic camera to the screen's height/width ratio. At 16:9 (ratio 1.778)
        /// the size is 6.4 and y is 6.5. Each ratio unit above that adds 3.6 to the size and 1.08
        /// to y, so a 2.0 ratio gives size 7.2 and y 6.74.
        /// </summary>
        private void ScreenReslution() {
            var ratio = (float)Screen.height / Screen.width;
            float sizePerRatio = 3.6f;
            float yPerRatio = 1.08f;
            Model.GameCamera.orthographicSize = (ratio - 16f / 9f) * sizePerRatio + 6.4f;
            Model.GameCamera.transform.position = new Vector3(4.84f, 6.5f + (ratio - 16f / 9f) * yPerRatio, 0);
        }


        public void UseItemRefresh()
        {
            UseRefreshTool();
            Model.SetUseItemCount();
        }

        public void UseItemBomb()
        {
            UseBoomTool();
            Model.SetUseItemCount();
        }

        public void UseItemTime()
        {
            Debug.Log(">>>>>>使用时间道具未实现");
        }

        /// <summary>
        /// Loads the stage for Model.CurLevel into the model (target ids, a working copy of the
        /// counts and their total), keeps the guide only if it belongs to this map, sets the slot
        /// locks, then starts the intro.
        /// </summary>
        public IEnumerator Init()
        {
            Debug.Log("0 Time.time = "+ Time.time);
            RedPacketManager.Instance.ResetRedTriggerTimer();
            _isSuccess = false;
            if (Data != null)
            {
                yield break;
            }
            Combol.SetActive(false);
            txt_GameLevel.text = Model.CurLevel.ToString();
            score_GameLevel.text = Model.CurScore.ToString();

            stageInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStage>(Model.CurLevel);
            GuideInfo = Model.GetGuideInfo();
            // A guide whose MapID is another level is dropped, so the rest of the view treats this
            // round as guide-free.
            if (GuideInfo == null || GuideInfo.MapID != Model.CurLevel) {
                GuideInfo = null;
            }
            Model.TargetIds = stageInfo.TargetId;
            // Clone copies the int array, so later changes to Model.TargetNums leave
            // stageInfo.TargetNum unchanged; FlyOver reads that array for the intro counts.
            Model.TargetNums = stageInfo.TargetNum.Clone() as int[];
            // Sum of every target count. Targets of 10 and 5, for example, give 15.
            Model.TargetAllCount = 0;
            for(int i= 0; i < Model.TargetNums.Length; i++)
            {
                Model.TargetAllCount += Model.TargetNums[i];
            }
            // Locks are based on Model.Level, not CurLevel. With Level 12, slots 0 and 1 (unlock 8
            // and 12) are open and slots 2 to 4 are locked.
            for (int i = 0; i < unlockIds.Length; i++)
            {//道具目标锁
                if (Model.Level < unlockIds[i])
                {
                    obj_ItemsLock[i].SetActive(true);
                    obj_ItemsUnLock[i].SetActive(false);                    
                }
                else
                {
                    obj_ItemsLock[i].SetActive(false);
                    obj_ItemsUnLock[i].SetActive(true);
                }
            }

            Model.isSuc = false;
            InitTarget();
        }

        /// <summary>
        /// Selecting (state true) needs idx from 0 to 4, because it indexes ItemsButton and the
        /// icon names; the default -1 is meant only for deselecting. Whether or not the state
        /// changes, the attempted-skill event is raised with the current state and skill.
        /// </summary>
        void GodItemSelected(bool state, int idx = -1, GodSkillEffect skill = GodSkillEffect.None)
        {
            if (godState != state)
            {
                godState = state;
                Debug.Log("godState="+godState);
                if (godState)
                {
                    LowMask.SetActive(true);
                    // LowMask and the chosen slot share the Lower/Bg parent. Moving the mask last
                    // and then the slot after it draws the slot above the mask.
                    LowMask.transform.SetAsLastSibling();
                    (ItemsButton[idx].transform).parent.SetAsLastSibling();
                    // Name and description texts sit at fixed offsets per slot. Slot 2, for
                    // example, reads entries 20002 and 20007.
                    LanguageManager.SetText(GodNameText,ManagerMediator.TextDict.GetString((TextDictType)(20000 + idx)));
                    LanguageManager.SetText(GodDescText, ManagerMediator.TextDict.GetString((TextDictType)(20005 + idx)));
                    string[] iconNames = { "Image_ChuiZi", "Image_TuiChe", "Image_FeiDie", "Image_ShaiZi", "Image_HouTui" };
                    RSpriteLoader.SetSprite(GodIconImage, iconNames[idx], false);


                    // The description panel starts 220 units up and slides to 0 over 0.5 s. The
                    // deselect branch slides it back to 220.
                    GodDesc.transform.localPosition = new Vector3(0, 220 , 0);
                    GodDesc.transform.DOLocalMoveY(0,0.5f);
                    GodDesc.SetActive(true);
                    // The game-side mask is looked up by name under GameController each time.
                    SingletonMonoBehaviour<GameController>.Instance.transform.Find("GodMask").gameObject.SetActive(true);

                    RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_shiyongshaizi.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (bool ok, UnityEngine.Object go1) =>
                    {
                        if (ok)
                        {
                            godItemSelected = (GameObject)go1;
                            godItemSelected.transform.position = ItemsButton[idx].transform.position;
                        }
                    });

                }
                else
                {
                    // The mask and this selection's effect are removed only after the slide-out
                    // ends. Turning the skill back on within 0.5 s keeps the new panel and masks.
                    GameObject selected = godItemSelected;
                    GodDesc.transform.DOLocalMoveY(220, 0.5f).OnComplete(() =>
                    {
                        if (!godState)
                        {
                            SingletonMonoBehaviour<GameController>.Instance.transform.Find("GodMask").gameObject.SetActive(false);
                            LowMask.SetActive(false);
                            GodDesc.SetActive(false);
                        }
                        if (selected != null) {
                            Destroy(selected);
                        }
                    });

                }
            }

            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_GodSkillAttempted, new ArrayList { godState, skill});

        }

        /// <summary>
        /// Game-side skill use. It takes one item from the selected slot if any is left, counts the
        /// use and deselects. During a guide, ItemsShowVideoSuccess has already advanced GuideStep
        /// when the skill was picked, so the step that asked for this skill is GuideStep - 1. That
        /// step's TId is sent, then the guide moves on and checks with type 3.
        /// </summary>
        public void GodSkillTriggerHandler(ArrayList arrayList)
        {
            if (Model.GetItemsNumById(ids[usedItemId]) > 0)
            {
                Model.SetItemsNum(ids[usedItemId], -1);
                Model.SetUseItemCount();
            }
            GodItemSelected(false, -1);
            if (GuideInfo != null) {
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.Dispatch(GuideInfo.TIds[Model.GuideStep - 1], true);
                Model.GuideStep++;
                Model.CheckGuideStep(3);
            }
        }

        /// <summary>
        /// Skill end deselects only outside a guide. During a guide the deselect comes from the
        /// trigger handler instead.
        /// </summary>
        public void GodSkillEndHandler(ArrayList arrayList)
        {
            if (GuideInfo != null) {
                return;
            }
            GodItemSelected(false, -1);
        }


        void Update()
        {
            // The combo bar drains from 1 to 0 as comboTime falls from Utils.ComboTime. The value
            // is clamped at 0, so the next frame takes the else branch and hides the combo.
            if (comboTime > 0)
            {
                comboTime -= Time.deltaTime;
                comboTime = comboTime > 0 ? comboTime : 0;
                ComboProgress.value = comboTime / Utils.ComboTime;
            } else
            {
                Combol.SetActive(false);
            }

            // The bubble timer fill drains over 10 s from LastRedBubbleLiveTime. Four seconds
            // after it, the fill is 0.6. BubbleEvent sets the live time 11 s in the past, so the
            // fill drops straight to empty.
            if (((int)Time.time - Model.LastRedBubbleLiveTime) >= 0)
            {
                FillImage.fillAmount = (10 - (float)(Time.time - Model.LastRedBubbleLiveTime)) / 10f;
            }

            // Throttled refresh: progress bar, stars, item slots and money. Each pass lights at
            // most one star, so a score that jumps from 0 to the full target lights the three
            // stars on three passes, 61 frames apart.
            waitTimes += 1;
            if (waitTimes > 60 || waitTimes < 0) {
                waitTimes = 0;
                float max = Model.CurMaxScore;
                int score = Model.CurScore;
                float rate = (float)score / max;
                LevelProgress.fillAmount = rate;
                // A zero score means a fresh round: all stars are cleared and the count restarts.
                if (score == 0)
                {
                    starCountdown = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        obj_Stars[i].SetActive(false);
                    }
                }
                if (starCountdown == 2)
                {//3星
                    if (rate >= 1f)
                    {
                        obj_Stars[2].SetActive(true);
                        starCountdown++;
                        ManagerMediator.AudioManager.PlayAudio(AudioId.GameUIGetStar);
                    }
                }
                else if (starCountdown == 1)
                {//2星
                    if (rate > 0.7f)
                    {
                        obj_Stars[1].SetActive(true);
                        starCountdown++;
                    }
                }
                else if (starCountdown == 0)
                {//1星
                    if (rate >= 0.3f)
                    {
                        obj_Stars[0].SetActive(true);
                        starCountdown++;
                    }
                }

                SetItem();
                SetMoneyNum();
            }

            
            // A left click whose ray hits an object with "Spine" in its name plays the head's
            // "jieshu" animation and ends this frame's Update early.
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.gameObject.name.Contains("Spine")) {
                        Model.PlayKCDog("jieshu", false);
                        return;
                    }
                }
            }

            //点击修改关卡
            if (NativeCodeGlobalInterface.IsDebug() && Input.GetMouseButtonDown(1))
            {
                GameObjectHelper.SetActiveSilent(GotoLevel.gameObject, true);
                GameObjectHelper.SetActiveSilent(LevelInputField.gameObject, true);                
            }               
        }

        #region UI Refresh

        /// <summary>
        /// Redraws steps, score, gold and the slot counters; a slot with no items hides its number
        /// badge. It also records the step counter's position for the model and redraws the goal
        /// counts in whichever panel matches the target count.
        /// </summary>
        public void SetItem()
        {
            txt_step.text = Model.StepLeft.ToString();
            score_GameLevel.text = Model.CurScore.ToString();
            txt_Gold.text = Model.Gold.ToString();
            for (int i = 0; i < 5; i++) {
                if (Model.GetItemsNumById(ids[i]) > 0) {
                    obj_ItemsNumber[i].SetActive(true);
                    ItemsNum[i].text = Model.GetItemsNumById(ids[i])+"";
                }
                else {
                    obj_ItemsNumber[i].SetActive(false);
                }
            }
            Model.StepPos = this.txt_step.transform.position;
            if (stageInfo != null)
            {
                int leng = stageInfo.TargetId.Length;
                if (leng > 2)
                {
                    for (int i = 0; i < leng; i++)
                    {
                        if (Model.TargetNums[i] > 0)
                        {
                            Items4_Right[i].SetActive(false);
                            Items4_Text[i].text = Model.TargetNums[i] + "";
                        }
                        else
                        {
                            Items4_Right[i].SetActive(true);
                            Items4_Text[i].text = "";
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < leng; i++)
                    {
                        if (Model.TargetNums[i] > 0)
                        {
                            Items2_Right[i].SetActive(false);
                            Items2_Text[i].text = Model.TargetNums[i] + "";
                        }
                        else
                        {
                            Items2_Right[i].SetActive(true);
                            Items2_Text[i].text = "";
                        }
                    }
                }
            }
        }

        public void SetMoneyNum()
        {
            // Balance text comes from the Yuan text entry formatted with the red packet manager's
            // current money.
            txt_Money.text = ManagerMediator.TextDict.GetString(TextDictType.Yuan, RedPacketManager.Instance.playerMoney);
        }

        
        #endregion

        /// <summary>
        /// Hiding the panels also destroys the skill selection effect.
        /// </summary>
        public void SetPanelShowStatus(bool isShow)
        {
            GameObjectHelper.SetActiveSilent(Panel, isShow);
            GameObjectHelper.SetActiveSilent(PanelUp, isShow);
            if (!isShow) {
                if (godItemSelected != null) {
                    Destroy(godItemSelected);
                }
            }
        }

        public void RefreshEvent()
        {
            SetItem();
        }

        #region 红包        

        /// <summary>
        /// Gets one item for the slot recorded in buyItemId. Debug builds and the IsAllNotHave mode
        /// grant it at once. Otherwise a ready video is shown and its success callback grants it;
        /// if no video is ready, only a reload is requested and nothing is granted.
        /// </summary>
        public void BuyVideoEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            if (UnityEngine.Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                BuyReward();
                return;
            }
            if (IdiomSDKManager.isVideoReady(true))
            {
                IdiomSDKManager.showVideo(BuyShowVideoSuccess, BuyShowVideoFail);
            }
            else
            {
                IdiomSDKManager.reloadVideo();
            }
        }
        void BuyShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "buyTool");

            BuyReward();
        }

        void BuyShowVideoFail()
        {

        }

        public void BuyReward() {
            // Adds one item to the empty slot pressed last in ItemsEvent.
            Model.SetItemsNum(ids[buyItemId], 1);
            SetItem();
        }

        /// <summary>
        /// The default id 3 is the reorder slot. When the slot has items, the press toggles its
        /// skill: it deselects if a skill is already on (except during a guide, where the selection
        /// is kept) or selects it through ItemsShowVideoSuccess.
        /// </summary>
        public void ItemsEvent(int id = 3)
        {
            if (IsGameOver()) {
                return;
            }
            // An empty slot is bought into without changing the slot whose skill may be targeting.
            if (Model.GetItemsNumById(ids[id]) <= 0)
            {
                buyItemId = id;
                BuyVideoEvent();
                return;
            }
            usedItemId = id;
            if (godState)
            {
                if(GuideInfo != null)
                {
                    return;
                }
                GodItemSelected(false);
            }
            else
            {
                if (UnityEngine.Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
                {
                    ItemsShowVideoSuccess();
                    return;
                }
                ItemsShowVideoSuccess();
            }
        }

        /// <summary>
        /// Chooses the skill from the slot index: 0 hammer, 1 truck, 2 UFO, 3 reorder, 4 last step.
        /// Other values select nothing. During a guide, the step advances as soon as the skill is
        /// picked.
        /// </summary>
        public void ItemsShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "useItems");
            GuideArw.SetActive(false);
            switch (usedItemId) {
                case 0:
                    GodItemSelected(true, usedItemId, GodSkillEffect.GodHammer);
                    break;
                case 1:
                    GodItemSelected(true, usedItemId, GodSkillEffect.GodTruck);
                    break;
                case 2:
                    GodItemSelected(true, usedItemId, GodSkillEffect.GodUFO);
                    break;
                case 3:
                    GodItemSelected(true, usedItemId, GodSkillEffect.GodReorder);
                    break;
                case 4:
                    GodItemSelected(true, usedItemId, GodSkillEffect.GodLastStep);
                    break;
            }

            if(GuideInfo != null)
            {
                Model.GuideStep++;
                Model.CheckGuideStep();
            }
        }



        /// <summary>
        /// Records the press time and moves the bubble's live time 11 s back so the fill timer
        /// reads empty. It then opens the red packet directly in debug or IsAllNotHave mode, or
        /// after a successful video.
        /// </summary>
        public void BubbleEvent()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            Model.LastRedBubbleTime = (int)Time.time;
            Model.LastRedBubbleLiveTime = Model.LastRedBubbleTime - 11;
            resetRed = false;
            if (UnityEngine.Debug.isDebugBuild || Singleton<IdiomModel>.Instance.IsAllNotHave)
            {
                Reward();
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
        }

        void ShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "qipaoRedPacket");
            Reward();
        }

        void Reward()
        {
            RedPacketManager.Instance.OpenRedPacket();
        }     

        public void ItemRefreshShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "useRefresh");
            UseItemRefresh();
        }

        public void ItemBombShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "useBomb");
            UseItemBomb();
        }

        public void ItemTimeShowVideoSuccess()
        {
            AllSDKManager.RewardReport("rewardSuccess", "useTime");
            UseItemTime();
        }

        public void ShowVideoFail()
        {

        }

        /// <summary>
        /// Goes back to the main screen, passing true as its only show parameter.
        /// </summary>
        public void ReturnEvent()
        {
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam() { UIName = UIDefine.Name.IdiomMain, ShowParams = new object[] { true } });
        }

        public void PassRedPacketEvent(bool isShow) {
            GameObjectHelper.SetActiveSilent(PassRedPacketView, false);
        }
        #endregion

        #region 连消
        public bool IsGameOver()
        {
            return _isSuccess;
        }

        /// <summary>
        /// Shows the combo meter with its timer refilled. Only when the model's combo count is
        /// exactly 2 does the first child pop to 1.4 over 0.2 s and back to 1 over the next 0.2 s.
        /// </summary>
        public void CubeCombo()
        {
            if(Combol == null)
            {
                Debug.LogError("combol is null");
                return;
            }
            lastComboCount = Model.lastComboCount;
            Combol.SetActive(true);


            var colors = new Color[]{
                new Color(1f,1f,1f,0f),
                new Color(1f, 0.72f, 0.04f),
                new Color(0.52f, 0.84f, 0.12f),
                new Color(0.02f, 0.87f, 0.99f),
                new Color(0.37f, 0.54f, 0.97f), 
                new Color(0.74f, 0.45f, 1f),
                new Color(1f, 0.33f, 0.66f),
                new Color(0.02f, 0.97f, 0.58f),
                new Color(0.10f, 1f, 0.08f),
                new Color(1f, 0.44f, 0.03f)
             };
            Combol.transform.localScale = Vector3.one;
            if (lastComboCount == 2)
            {
                Combol.transform.GetChild(0).transform.DOScale(1.4f, 0.2f);

                Combol.transform.GetChild(0).transform.DOScale(1f, 0.2f).SetDelay(0.2f);
            }

            comboTime = Utils.ComboTime;
        }



        /// <summary>
        /// Smaller and Bigger call each other, so the object pulses between 0.9 and 1 every 0.5 s
        /// until the tweens are stopped. The ids "gosmall" and "gobig" let DOTween kill them by id.
        /// </summary>
        private void Smaller (GameObject _go)
        {
            _go.transform.DOScale(0.9f * Vector3.one , 0.5f).OnComplete(() => {
                 Bigger(_go);
            }).SetId("gosmall");
        }

        private void Bigger(GameObject _go)
        {
            _go.transform.DOScale(Vector3.one, 0.5f).OnComplete(() =>{
                 Smaller(_go);
            }).SetId("gobig");
        }

        #endregion

        /// <summary>
        /// Hiding the screen stops the model's red packet check.
        /// </summary>
        protected override void OnHide() {
            Singleton<IdiomModel>.Instance.StopCheckRedPackage();
        }

        void LateUpdate()
        {
        }


        /// <summary>
        /// Converts Model.GuidePos from screen space into this view's local space with the main
        /// camera, then places the finger there.
        /// </summary>
        public void SetGuideFingerPos(bool isShow = true) {
            if (!isShow) {
                GuideFinger.gameObject.SetActive(false);
                return;
            }
            GuideFinger.gameObject.SetActive(true);
            Vector2 resultPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform as RectTransform, new Vector2(Model.GuidePos.x, Model.GuidePos.y), Camera.main,out resultPos);
            GuideFinger.localPosition = new Vector3(resultPos.x, resultPos.y, 0);
        }

        /// <summary>
        /// Clearing GuideInfo ends guide mode for the whole view: checkPanelGuide stops early, the
        /// skill handlers stop advancing steps, and item presses may deselect again.
        /// </summary>
        public void GuideOver() {
            GuideInfo = null;
            LowMask.SetActive(false);
            GuidePanel.SetActive(false);
            GuideButton.SetActive(false);
            GuideDesc.SetActive(false);
            SetGuideFingerPos(false);
            GuideUpArw.SetActive(false);
        }

        /// <summary>
        /// Hides every guide element the given type does not use, then shows the type's element
        /// after Model.delatWaitGuide seconds. Type 1 is the button box, types 2, 4 and 5 are the
        /// text panel, and type 3 is the image description.
        /// </summary>
        public void NextLevel(int type) { //guide 显示步骤
            GuideUpArw.SetActive(false);
            LowMask.SetActive(true);
            GuidePanel.SetActive(false);
            SetGuideFingerPos(false);
            if (type == 1) {//选择按键
                GuidePanel.SetActive(false);
                GuideDesc.SetActive(false);
            } else if (type == 2) {//选择描述
                GuideButton.SetActive(false);
                GuideDesc.SetActive(false);
            } else if (type == 3) {
                GuidePanel.SetActive(false);
                GuideButton.SetActive(false);
            } else if (type == 4) {//二级描述
                GuideButton.SetActive(false);
                GuideDesc.SetActive(false);
            } else if (type == 5) {//二级按键
                GuideButton.SetActive(false);
                GuideDesc.SetActive(false);
            }

            StartCoroutine(checkPanelGuide(type));
        }

        /// <summary>
        /// Every lookup reads the guide arrays at Model.GuideStep. The step ends early if the guide
        /// is gone or its type string is empty.
        /// </summary>
        IEnumerator checkPanelGuide(int type) {
            yield return new WaitForSeconds(Model.delatWaitGuide);
            if (GuideInfo == null ||  GuideInfo.Types[Model.GuideStep] == "") {
                yield break;
            }
            if (GuideInfo.GIds[Model.GuideStep] != null) { //发送依赖消息
                Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_GuideDepend, new ArrayList { GuideInfo.GIds[Model.GuideStep]});
            }
            // The finger is shown only for TIds from 1 to 99, and never for type 5, which points
            // with GuideArw instead.
            if (type != 5 && GuideInfo.TIds[Model.GuideStep] > 0 && GuideInfo.TIds[Model.GuideStep] < 100) {
                SetGuideFingerPos(true);
            }
            if (type == 1) {
                GuideButton.SetActive(true);
                GuideButtonText.text = GuideInfo.Descs[Model.GuideStep];
                if (GuideInfo.PosTypes[Model.GuideStep] == 1) {
                    this.GuideButton.transform.localPosition = new Vector3(0, 0, 0);
                } else {
                    this.GuideButton.transform.localPosition = new Vector3(0, 320, 0);
                }
                if (GuideInfo.TIds[Model.GuideStep] > -1) {//物品描述
                    Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.Dispatch(GuideInfo.TIds[Model.GuideStep],false);
                    // TId 100 points at the background, so the up arrow is shown instead of an
                    // item.
                    if (GuideInfo.TIds[Model.GuideStep] == 100) {
                        //背景描述
                        GuideUpArw.SetActive(true);
                    }
                }

            } else if (type == 2) {
                if (GuideInfo.Descs[Model.GuideStep] != "") {
                    this.GuidePanel.SetActive(true);
                    GuideText.text = GuideInfo.Descs[Model.GuideStep];
                }
                // PosTypes 1 centres the panel; any other value places it 320 units up. The same
                // rule is used for every guide box.
                if (GuideInfo.PosTypes[Model.GuideStep] == 1) {
                    this.GuidePanel.transform.localPosition = new Vector3(0, 0, 0);
                } else {
                    this.GuidePanel.transform.localPosition = new Vector3(0, 320, 0);
                }

            } else if (type == 3) {
                GuideDesc.SetActive(true);
                // The background sprite name ends in CurLevel - 1. On level 5, for example, the
                // suffix is 4.
                RSpriteLoader.SetSprite(GuideBg, "Image_YouXiJieMian_TeXiaoHeCheng" + (Model.CurLevel - 1), false);
                GuideDescText.text = GuideInfo.Descs[Model.GuideStep];
            } else if (type == 4) {
                if (GuideInfo.Descs[Model.GuideStep] != "") {
                    this.GuidePanel.SetActive(true);
                    GuideText.text = GuideInfo.Descs[Model.GuideStep];
                }
                if (GuideInfo.PosTypes[Model.GuideStep] == 1) {
                    this.GuidePanel.transform.localPosition = new Vector3(0, 0, 0);
                } else {
                    this.GuidePanel.transform.localPosition = new Vector3(0, 320, 0);
                }
            } else if (type == 5) {//二级按键
                if (GuideInfo.Descs[Model.GuideStep] != "") {
                    GuidePanel.SetActive(true);
                    GuideText.text = GuideInfo.Descs[Model.GuideStep];
                }
                if (GuideInfo.PosTypes[Model.GuideStep] == 1) {
                    this.GuidePanel.transform.localPosition = new Vector3(0, 0, 0);
                } else {
                    this.GuidePanel.transform.localPosition = new Vector3(0, 320, 0);
                }
                if (GuideInfo.TIds[Model.GuideStep] > -1) {//物品描述
                    Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.Dispatch(GuideInfo.TIds[Model.GuideStep],false);
                    this.GuideArw.SetActive(true);
                    // For type 5 the TId is used as a bottom slot index, so it must be from 0 to
                    // 4. The arrow is placed 1.4 units above that slot.
                    this.GuideArw.transform.position = this.ItemsButton[GuideInfo.TIds[Model.GuideStep]].transform.position + new Vector3(0,1.4f, 0);
                }
            }
        }


        /// <summary>
        /// Pausing opens the settings screen, except once the round is won.
        /// </summary>
        public void PauseEvent() {
            if (IsGameOver()) {
                return;
            }
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam() { UIName = UIDefine.Name.Setting});
        }


        // GM修改关卡
        public void GotoLevelEvent() {
            // Rejects empty input, and any value that StringUtils.ToInt turns into 0 or less, with
            // a prompt. A valid level is saved to the model with Select cleared before the jump
            // event is raised.
            if (string.IsNullOrEmpty(LevelInputField.text)) {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch("请输入关卡等级！！！");
                return;
            }
            int level = StringUtils.ToInt(LevelInputField.text);
            if (level <= 0) {
                Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch(string.Format("请输入有效关卡，> 0"));
                return;
            }
            Model.Level = level;
            Model.Select = false;
            Model.SaveData();
            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_GoToLevel, new ArrayList { level });
        }


        /// <summary>
        /// Requests a banner ad, then three seconds later calls showBannerAdRect if readyBannerAd
        /// returns false.
        /// </summary>
        void LoadBanner() {
            IdiomSDKManager.loadBannerAd();
            StartCoroutine(DelayCall());
        }


        IEnumerator DelayCall() {
            yield return new WaitForSeconds(3.0f);
              if (!IdiomSDKManager.readyBannerAd ()) {
                  //开始显示广告条
                  IdiomSDKManager.showBannerAdRect ();
              }
        }


        void UseBoomTool()
        {
            Debug.Log(">>>>>>未实现");
        }

        void UseRefreshTool()
        {
        }


        public void ShowTableUI()
        {
        }

        /// <summary>
        /// Passes the red packet button state straight to its element view.
        /// </summary>
        public void RefreshRedPacket(RedPacketButtonParameter parameter)
        {
            RedPacketButtonView.Refresh(parameter);
        }


        /// <summary>
        /// Goal counting is left to the model. SetItem shows the new counts on its next throttled
        /// pass.
        /// </summary>
        public void UpdateTargetNum(int targetId) {
            Singleton<IdiomModel>.Instance.CheckTarget(targetId);
        }
    }
}
