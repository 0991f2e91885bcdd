/*
 * Runs the idiom game's main screen. It shows the top bar, the chosen cat and background prefabs,
 * the flights of coins and stars into their counters, the energy timer, the drifting clouds and a
 * red-coin panel that is updated every frame. InitAfterShow sets up the screen and starts the
 * repeating work: EnergyRefresh through InvokeRepeating, the light and cloud loops, the red-packet
 * countdown and the RefreshStars coroutine. OnHide and OnDestroy stop parts of that work by group
 * name. State is shared through Model, the persistent GameRecord.Role and the NewerRedCoinModel
 * singleton. When Model.IsAllNotHave is set, the red-coin part is switched off and the layout
 * changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using com.bribevex.ChannelSDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.NewerRedCoin;
using com.bribevex.Context.Game3D;
using com.bribevex.Context.UI;
using com.bribevex.nativecode;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using DG.Tweening;
using Spine.Unity;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using ConfigManager = com.bribevex.Common.ConfigManager;
using Tween = com.bribevex.SDK.Tween;

namespace com.bribevex.Context.Game.Idiom
{
	public class IdiomMainUIView : IdiomBaseUIView
	{
		[AutoUIInject("Bg/BG")]
		public Transform Bg;

		[AutoUIInject("Bg/Animals/Talk")]
		public GameObject Talk;

		[AutoUIInject("Bg/Animals/Talk/Text")]
		public Text TalkText;

		[AutoUIInject("Bg/Animals")]
		public Transform Animals;

		[AutoUIInject("Bg/Animals")]
		public EventTriggerListener AnimalsEvt;

		[AutoUIInject("Upper")]
		public RectTransform Upper;

		[AutoUIInject("Upper/Energy")]
		public EventTriggerListener Energy;

		[AutoUIInject("Upper/Gold")]
		public EventTriggerListener GoldBtn;

		[AutoUIInject("Upper/SilverCoin")]
		public EventTriggerListener SilverCoinBtn;

		[AutoUIInject("Upper/Energy/Icon")]
		public Transform EnergyIcon;

		[AutoUIInject("Upper/Energy/UnIcon")]
		public GameObject UnIcon;

		[AutoUIInject("Upper/Energy/Icon/Value")]
		public Text EnergyValue;

		[AutoUIInject("Upper/Energy/Time")]
		public Text EnergyTime;

		[AutoUIInject("Upper/Gold/Value")]
		public Text txt_Gold;

		[AutoUIInject("Upper/SilverCoin/Value")]
		public Text txt_SilverCoin;

		[AutoUIInject("Upper/Setting")]
		public EventTriggerListener Setting;

		[AutoUIInject("Upper/What")]
		public EventTriggerListener Help;

		[AutoUIInject("Lower/GotoLevel")]
		public EventTriggerListener GotoLevel;

		[AutoUIInject("Lower/MapButton")]
		public EventTriggerListener MapButton;

		[AutoUIInject("Lower/MapButton/finger")]
		public GameObject Finger;

		[AutoUIInject("Lower/GuideMask")]
		public GameObject GuideMask;

		[AutoUIInject("Lower/MapButton/Text")]
		public Text MapLevel;

		[AutoUIInject("TouchMask")]
		public GameObject TouchMask;

		/// <summary>
		/// Anchors where RefreshStars places each new star before it flies. A lone star uses index
		/// 1; otherwise each star uses its own slot index.
		/// </summary>
		[AutoUIInject("Upper/StarPos?", 0, 3)]
		public Transform[] StarPos;

		[AutoUIInject("Upper/LevelReward")]
		public EventTriggerListener LevelReward;

		[AutoUIInject("Upper/LevelReward/Text")]
		public Text LevelRewardText;

		[AutoUIInject("Upper/StarReward")]
		public EventTriggerListener StarReward;

		[AutoUIInject("Upper/StarReward/finger")]
		public GameObject StarFinger;

		[AutoUIInject("Upper/StarReward/Bg1")]
		public GameObject StarLight;

		[AutoUIInject("Upper/LevelReward/Bg1")]
		public GameObject LevelLight;

		[AutoUIInject("Upper/LevelReward/finger")]
		public GameObject LevelFinger;

		[AutoUIInject("Upper/StarReward/Icon2/fill")]
		public Image StarRewardFillImage;

		[AutoUIInject("Upper/StarReward/Icon2/Text")]
		public Text StarRewardText;

		[AutoUIInject("Upper/StarReward/Icon2/star")]
		public Image Star;

		[AutoUIInject("GoToAnswer")]
		public EventTriggerListener GoToAnswer;

		[AutoUIInject("GoToAnswer/Icon")]
		public Transform GoToAnswerTiLiIcon;

		[AutoUIInject("Music")]
		public EventTriggerListener Music;

		[AutoUIInject("RankingList")]
		public EventTriggerListener RankingList;

		[AutoUIInject("Music/Close")]
		public GameObject MusicClose;

		[AutoUIInject("SoundEffect")]
		public EventTriggerListener SoundEffect;

		[AutoUIInject("SoundEffect/Close")]
		public GameObject SoundEffectClose;

		[AutoUIInject("PassRedPacketView/GetRedPacket")]
		public EventTriggerListener GetRedPacket;

		[AutoUIInject("PassRedPacketView/GoToAnswer")]
		public EventTriggerListener PassRedPacketGoToSnswer;

		[AutoUIInject("PassRedPacketView")]
		public GameObject PassRedPacketView;

		[AutoUIInject("SmartScrollView")]
		public TetrisLevelPanelElementView LevelPanelView;

		[AutoUIInject("SmartScrollView/Viewport/Content/Player")]
		public Transform Player;

		/// <summary>
		/// Bound to the same node as LevelRewardText. RefreshStars writes the next level-reward
		/// target into it.
		/// </summary>
		[AutoUIInject("Upper/LevelReward/Text")]
		public Text LevelReText;

		[AutoUIInject("Upper/LevelReward/Info")]
		public GameObject LevelRewardInfoGo;

		[AutoUIInject("Upper/LevelReward/Info/Icon?", 0, 3)]
		public Image[] LevelRewardIconImage;

		[AutoUIInject("Upper/LevelReward/Info/Text?", 0, 3)]
		public Text[] LevelRewardDescText;

		[AutoUIInject("Upper/StarReward/Info")]
		public GameObject StarRewardInfoGo;

		[AutoUIInject("Upper/StarReward/Info/Icon?", 0, 3)]
		public Image[] StarRewardIconImage;

		[AutoUIInject("Upper/StarReward/Info/Text?", 0, 3)]
		public Text[] StarRewardDescText;

		[AutoUIInject("Upper/RewardMask")]
		public GameObject RewardMaskGo;

		/// <summary>
		/// Same node as RewardMaskGo. The reward info methods toggle the GameObject, and this
		/// listener is the click side of it.
		/// </summary>
		[AutoUIInject("Upper/RewardMask")]
		public EventTriggerListener RewardMask;

		[AutoUIInject("Upper/Gold/Icon")]
		public RectTransform GoinPosition;

		[AutoUIInject("Upper/SilverCoin/Icon")]
		public RectTransform SilverCoinPosition;
		[AutoUIInject("Upper/Shop")]
		public EventTriggerListener BtnShop;
		[AutoUIInject("Upper/Bag")]
		public EventTriggerListener BtnBag;

		[AutoUIInject("Yun/Yun1Pos1")]
		public Transform Yun1Pos1;
		[AutoUIInject("Yun/Yun1Pos2")]
		public Transform Yun1Pos2;
		/// <summary>
		/// Each cloud tween travels between its Pos1 and Pos2 anchors. AddPlayAction chooses the
		/// direction and MoveYun runs the move.
		/// </summary>
		[AutoUIInject("Yun/Yun1")]
		public Tween Yun1;
		[AutoUIInject("Yun/Yun2Pos1")]
		public Transform Yun2Pos1;
		[AutoUIInject("Yun/Yun2Pos2")]
		public Transform Yun2Pos2;
		[AutoUIInject("Yun/Yun2")]
		public Tween Yun2;
		[AutoUIInject("Yun/Yun3Pos1")]
		public Transform Yun3Pos1;
		[AutoUIInject("Yun/Yun3Pos2")]
		public Transform Yun3Pos2;
		[AutoUIInject("Yun/Yun3")]
		public Tween Yun3;
		[AutoUIInject("Yun/Yun4Pos1")]
		public Transform Yun4Pos1;
		[AutoUIInject("Yun/Yun4Pos2")]
		public Transform Yun4Pos2;
		[AutoUIInject("Yun/Yun4")]
		public Tween Yun4;
		[AutoUIInject("RedPacketRemind")]
		public GameObject RedPacketRemind;
		[AutoUIInject("IdiomReward")]
		public GameObject IdiomReward;
		[AutoUIInject("IdiomReward/Reward")]
		public EventTriggerListener BublleButton;
		[AutoUIInject("IdiomGold")]
		public GameObject IdiomGold;
		[AutoUIInject("IdiomGold/Reward")]
		public EventTriggerListener GoldButton;

		[AutoUIInject("LevelInputField")]
		public InputField LevelInputField;

		[AutoUIInject("GuidePanel")]
		public GameObject GuidePanel;
		
		[AutoUIInject("GuidePanel/Desc")]
		public Text GuideDesc;
		[AutoUIInject("Upper/RightLayout/FreeBtn")]
		public EventTriggerListener FreeBtn;
		[AutoUIInject("Upper/RightLayout/FreeBtn/RemainNum/Text")]
		public LinkImageText FreeText;
		[AutoUIInject("Upper/RightLayout/FreeBtn/RedDot")]
		public GameObject FreeRedDot;
		[AutoUIInject("Upper/RightLayout/SignBtn")]
		public EventTriggerListener SignBtn;
		[AutoUIInject("Upper/RightLayout/SignBtn/RedDot")]
		public GameObject SignRedDot;
		[AutoUIInject("Upper/RightLayout/Task")]
		public EventTriggerListener BtnAchievement;
		[AutoUIInject("Upper/RightLayout/BG")]
		public EventTriggerListener BtnBG;
		[AutoUIInject("Upper/LeftLayout/VideoBtn")]
		public EventTriggerListener VideoBtn;
		[AutoUIInject("Upper/LeftLayout/VideoBtn/RedDot")]
		public GameObject VideoRedDot;
		[AutoUIInject("Upper/LeftLayout/VideoBtn/Text")]
		public LinkImageText VideoText;
		[AutoUIInject("Upper/LeftLayout/LingHuaBtn")]
		public EventTriggerListener LingHuaBtn;
		[AutoUIInject("Upper/LeftLayout/LingHuaBtn/RedDot")]
		public GameObject LingHuaRedDot;
		[AutoUIInject("Upper/LeftLayout/WalletBtn")]
		public EventTriggerListener WalletBtn;
		[AutoUIInject("Upper/LeftLayout/WalletBtn/RedDot")]
		public GameObject WalletRedDot;
		[AutoUIInject("Upper/LeftLayout/Skin")]
		public EventTriggerListener BtnSkin;
		[AutoUIInject("Upper/LeftLayout/TurntableBg/Turntable")]
		public EventTriggerListener Turntable;
		[AutoUIInject("Upper/LeftLayout/TurntableBg/Turntable/Light")]
		public Transform Light;
		[AutoUIInject("Upper/LeftLayout/TurntableBg/Turntable/RedPoint")]
		public GameObject RedPoint;
		[AutoUIInject("Upper/LeftLayout/TurntableBg/Turntable/RedPoint/Value")]
		public Text txt_Turn;
		[AutoUIInject("Upper/NewerRedCoin/CashBtn")]
		public EventTriggerListener CashBtn;
		[AutoUIInject("Upper/NewerRedCoin/CashBtn/RedDot")]
		public GameObject CashRedDot;
		[AutoUIInject("Upper/NewerRedCoin/Money/Value")]
		public LinkImageText NewerRedCoinMoney;
		[AutoUIInject("Upper/NewerRedCoin/HeadBg/HeadMask/HeadIcon")]
		public Image HeadIcon;
		
		private DG.Tweening.Sequence sque = DOTween.Sequence();
		/// <summary>
		/// Reassigned for every star that lands in RefreshStars. It holds the scale pulse on the
		/// star reward button.
		/// </summary>
		private DG.Tweening.Sequence squeStar = DOTween.Sequence();

		/// <summary>
		/// Set to true when the 15-second RedPacketRemindCountDown reaches zero. InitAfterShow and
		/// OnHide reset it to false.
		/// </summary>
		public bool _isShowRedPacketRemind;

		/// <summary>
		/// Step counter for the rotating light, running from 0 to 23. Each step is 15 degrees, so
		/// 24 steps make a full turn.
		/// </summary>
		private int isShineRotate;

		/// <summary>
		/// kcDog is the loaded cat instance under Animals and bgGo the background instance under
		/// Bg. ChangeCat and ChangeTable replace them.
		/// </summary>
		private GameObject kcDog, bgGo;

		/// <summary>
		/// Blocks a second random tap on the cat until the 2-second CanTouchCat countdown in
		/// PlayDog runs out.
		/// </summary>
		public bool canTouchCat = true;

		/// <summary>
		/// True while a reward-button guide is shown: guide 101 for stars, set in RefreshStars, or
		/// 102 for levels. Opening that reward closes the guide and clears the flag.
		/// </summary>
		private bool isGuideState;

		protected override void InitAfterShow()
		{
			base.InitAfterShow(Singleton<IdiomModel>.Instance.IsAllNotHave);
			
			// On notched screens the whole upper bar moves down 35 units. The broadcast column
			// below is placed from the moved position, so it follows the bar.
			if (ManagerMediator.ScreenDevice.IsNotchInScreen)
			{
				Upper.localPosition += new Vector3(0, -35);
			}

			// This mode moves the energy widget into a fixed spot and hides the level input field
			// that GotoMap reads.
			if (Model.IsAllNotHave)
			{
				Energy.transform.localPosition = new Vector3(-235, -22);
				LevelInputField.gameObject.SetActive(false);
			}

			Singleton<UIModel>.Instance.GuangBoColumn.transform.localPosition = Upper.localPosition + new Vector3(0f, 141f, 0f);
			
			Model.IsInGame = false;
			Model.RestartCheckRedPackageTime();
			LevelPanelView.Init();
			
			// The scroll position is set only on a fresh open. When the screen is reopened by
			// going back, the list keeps its place.
			if (!IsBackOpen)
			{
				LevelPanelView.SetLevelPostion();
			}
			
			ContextEntranceUtils.CanShellDestory = true;
			_isShowRedPacketRemind = false;
			
			LogManager.LogError("CurLevel ->" + Model.Level);
			
			Refresh();
			// Calls EnergyRefresh by name at once and then every second. Renaming that method
			// would silently stop the energy display.
			InvokeRepeating("EnergyRefresh", 0, 1);
			GuidePanel.SetActive(false);

			LevelLight.SetActive(false);
			LevelReward.transform.GetComponent<Tween>().enabled = false;
			LevelReward.transform.localScale = new Vector3(1, 1, 1);
			// Picks the next star reward row. If the saved StarRewardValue is 0, no row has been
			// claimed, so the row keyed StarRewardValue + 1 is used. Otherwise the current row's
			// Next field names the following row. OpenStarReward repeats this lookup.
			TableTemplateStarReward rewardInfo;
			if (UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.StarRewardValue == 0)
			{
				rewardInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(Model.StarRewardValue + 1);
			}
			else
			{
				rewardInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(Model.StarRewardValue).Next);
			}

			// The highlight and the pulse show only when the star count already on screen has
			// reached the next row's Index.
			StarLight.SetActive(Model.OldStarRewardStarNumber >= rewardInfo.Index);
			StarReward.transform.GetComponent<Tween>().enabled = Model.OldStarRewardStarNumber >= rewardInfo.Index;
			StarReward.transform.localScale = new Vector3(1, 1, 1);
			GameObjectHelper.SetActiveSilent(RedPacketRemind, false);
			IdiomReward.SetActive(false);
			IdiomGold.SetActive(false);
			Talk.SetActive(false);
			// The turntable is hidden whenever the app config reports IsNextVersion.
			GameObjectHelper.SetActiveSilent(Turntable.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
			GameObjectHelper.SetActiveSilent(MusicClose, !ManagerMediator.GameRecord.System.IsMusicOn);
			GameObjectHelper.SetActiveSilent(SoundEffectClose, !ManagerMediator.GameRecord.System.IsSoundEffectOn);
			// The ranking button is shown only on iOS.
			GameObjectHelper.SetActiveSilent(RankingList.gameObject, NativeCodeGlobalInterface.IsIOS());
			AllSDKManager.InitSDK();
			IdiomSDKManager.hideBannerAd();
			AddPlayAction();
			OpenRedPacketRemindCountDown();
			LightAni();
			SetTurnNum();
			InitGame();
			StartCoroutine(RefreshStars());
			{
				// The red-coin panel is set up first. Then ShowParams 1 and 2, both false by
				// default, decide whether coins fly to the gold icon and to the silver icon.
				InitNewerRedCoin();
				ShowGoin(GoinPosition.position, ShowParams.GetParam<bool>(1, false));
				ShowGoin(SilverCoinPosition.position, ShowParams.GetParam<bool>(2, false));
			}
		}

		/// <summary>
		/// Loads six coin effects and then starts GoinFly. The sign of the target's x chooses which
		/// of the two effect prefabs is used, and which side the coins start on.
		/// </summary>
		void ShowGoin(Vector3 position, bool show = false)
		{
			if (show)
			{
				ManagerMediator.AudioManager.PlayAudio(AudioId.GoldFly1);
				string name = position.x < 0 ? "vfx_jinbi" : "vfx_yinbi";
				List<GameObject> goins = new List<GameObject>();
				for (int i = 0; i < 6; i++)
				{
					Debug.Log("ShowGoin name = " + name);
					RInstancePrefabLoader.Load("Prefabs/Effects/prefab/" + name + ".prefab", true, GameController.Instance.EffectsLayer,
						delegate(bool ok, UnityEngine.Object go)
						{
							if (ok)
							{
								var coin = (GameObject) go;
								// Random start point: x from 0 to 1, mirrored to the target's
								// side, and y between -2.5 and -1.5 world units.
								Vector3 v = new Vector3(UnityEngine.Random.Range(0, 1.0f), UnityEngine.Random.Range(-1.5f, -2.5f));
								Debug.Log(v);
								coin.transform.position =  new Vector3(v.x * (position.x < 0 ? -1 : 1), v.y);
								goins.Add(coin);
							}
						});
				}
				// GoinFly starts at once, but it waits one second before reading this list, which
				// the load callbacks fill in.
				StartCoroutine(GoinFly(goins, position));
			}
		}

		/// <summary>
		/// Sends each coin along a curved path to the target, one after another, while TouchMask
		/// blocks input. With six coins the mask stays on for about 1 + 6 × 0.15 + 2 = 3.9 seconds.
		/// </summary>
		IEnumerator GoinFly(List<GameObject> goins, Vector3 position)
		{
			GameObjectHelper.SetActiveSilent(TouchMask, true);
			
			var sign = position.x < 0 ? -1 : 1;
			yield return new WaitForSeconds(1.0f);
			for (int i = 0; i < goins.Count; i++)
			{
				DOTween.Sequence();
				var start = goins[i].transform.position;
				// The two middle points swing out to the target's side and back up before the path
				// ends at the icon, which gives the Catmull-Rom curve its arc.
				var path = new [] {start + new Vector3(0.8f * sign, -0.4f), start + new Vector3(1.5f * sign, 0.4f), position};
				ManagerMediator.AudioManager.PlayAudio(AudioId.GoldFly2);
				DOTween.Sequence().Append(goins[i].transform.DOPath(path, 1.2f, PathType.CatmullRom).SetEase(Ease.InQuint).OnComplete(() =>
				{
					ManagerMediator.AudioManager.PlayAudio(AudioId.GoldFly3);
				}));
				// Destroyed 1.3 seconds from now, just after the 1.2-second path ends.
				UnityEngine.Object.Destroy(goins[i], 1.3f);
				yield return new WaitForSeconds(0.15f);
			}
			yield return new WaitForSeconds(2.0f);
			GameObjectHelper.SetActiveSilent(TouchMask, false);
		}

		void InitGame()
		{
			// The cat prefab is loaded only when none exists yet. Later changes go through
			// ChangeCat.
			if (kcDog == null)
			{
				RInstancePrefabLoader.Load("Prefabs/Game3D/Cat" + Model.SelectBall + ".prefab", true, Animals,
					delegate(bool ok1, UnityEngine.Object go1)
					{
						if (ok1)
						{
							kcDog = (GameObject) go1;
							// The speech bubble's height depends on the cat model: balls 0 and 2
							// use 200, ball 4 uses 220 and every other ball 260. ChangeCat uses
							// the same table.
							if (Model.SelectBall == 0 || Model.SelectBall == 2)
							{
								Talk.transform.localPosition = new Vector3(0, 200, 0);
							}
							else if (Model.SelectBall == 4)
							{
								Talk.transform.localPosition = new Vector3(0, 220, 0);
							}
							else
							{
								Talk.transform.localPosition = new Vector3(0, 260, 0);
							}
						}
					});
			}

			ChangeTable(Model.SelectTable);
			ShowLevelRewardInfo(false);
			ShowStarRewardInfo(false);
			// On level 1 the map button guide is shown. Moving MapButton to the last sibling draws
			// it above GuideMask so it can still be tapped.
			if (Model.Level == 1)
			{
				GuideMask.SetActive(true);
				Finger.SetActive(true);
				MapButton.transform.SetAsLastSibling();
			}
			else
			{
				Finger.SetActive(false);
				GuideMask.SetActive(false);
			}

			StarFinger.SetActive(false);
			LevelFinger.SetActive(false);
		}

		/// <summary>
		/// Plays a Spine action on the cat and can show a line of talk. Talk ids for a ball are
		/// (SelectBall + 1) × 10 + 1 to + 6; for example, ball 2 gives 31 to 36. Needs kcDog to be
		/// loaded.
		/// </summary>
		public void PlayDog(string act, int talkId = 0)
		{
			var acts = new[] {"xiaochu", "lianji", "texiao", "jieshu"};
			var talkIds = new int[6];
			int talkIdBase = (Model.SelectBall + 1) * 10;
			var shownTalkId = -1;
			for (int i = 0; i < 6; i++)
			{
				talkIds[i] = talkIdBase + i + 1;
			}

			// An empty act means a tap. A random act comes from the first three entries, because
			// the max of Random.Range for ints is exclusive, and a random talk line from the first
			// five ids (31 to 35 for ball 2).
			if (act == "")
			{
				if (!canTouchCat)
				{
					return;
				}

				canTouchCat = false;
				act = acts[UnityEngine.Random.Range(0, 3)];
				Talk.SetActive(true);
				Talk.transform.GetComponent<Image>().DOFade(1, 0.5f);
				TalkText.transform.GetComponent<LinkImageText>().DOFade(1, 0.5f);
				shownTalkId = talkIds[UnityEngine.Random.Range(0, 5)];
				TalkText.text = ManagerMediator.DataManager.GetTableData<TableTemplateCatTalk>(shownTalkId).Desc;
			}
			else if (talkId > 0)
			{
				shownTalkId = talkId;
				Talk.SetActive(true);
				Talk.transform.GetComponent<Image>().DOFade(1, 0.5f);
				TalkText.transform.GetComponent<LinkImageText>().DOFade(1, 0.5f);
				TalkText.text = ManagerMediator.DataManager.GetTableData<TableTemplateCatTalk>(talkId).Desc;
			}

			// Track 0 plays the act once. The handler below then switches to the looping idle
			// animation and removes itself, so handlers do not pile up over repeated calls.
			kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, act, false);
			Spine.AnimationState.TrackEntryDelegate onComplete = null;
			onComplete = (trackEntry) =>
			{
				if (kcDog != null)
				{
					kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "daiji", true);
					kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationState.Complete -= onComplete;
					// The speech bubble fades out only when a talk line was shown, that is when
					// shownTalkId is set.
					if (shownTalkId > 0)
					{
						TalkText.transform.GetComponent<LinkImageText>().DOFade(0, 0.5f);
						Talk.transform.GetComponent<Image>().DOFade(0, 0.5f).OnComplete(() => { Talk.SetActive(false); });
					}
				}
			};
			kcDog.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationState.Complete += onComplete;
			// Registered on every call, not only on taps. When the 2-second countdown reaches 0,
			// taps are allowed again.
			Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("CanTouchCat", 2f, (time) =>
			{
				if (time <= 0)
				{
					canTouchCat = true;
				}
			});
		}

		/// <summary>
		/// A stored position of Vector3.zero means none has been stored yet, so the first call
		/// snaps the player into place. Later calls start from the stored position and move over 1
		/// second after a 0.3-second delay. The stored position is updated at once.
		/// </summary>
		public void MovePlayer(Vector3 position)
		{
			if (Model.PlayerPosition == Vector3.zero)
			{
				Player.localPosition = position;
				Model.PlayerPosition = position;
			}
			else
			{
				Player.localPosition = Model.PlayerPosition;
				Player.DOLocalMove(position, 1).SetDelay(0.3f);
				Model.PlayerPosition = position;
			}
		}

		public void GotoLevelEvent()
		{
			LevelPanelView.GotoLevelPostion();
		}

		/// <summary>
		/// A level reward row can be claimed once the current level reaches the row's Level, which
		/// is parsed with ToInt.
		/// </summary>
		public bool CheckLevelReward(TableTemplateLevelReward info)
		{
			return Model.Level >= info.Level.ToInt();
		}
		
		/// <summary>
		/// Claims the next level reward row, LevelRewardValue + 1, if it has been reached;
		/// otherwise it shows the row's items. Any open level-reward guide is closed first by
		/// dispatching guide 102 with true.
		/// </summary>
		public void OpenLevelReward()
		{
			if (isGuideState)
			{
				Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.Dispatch(102, true);
				LevelFinger.SetActive(false);
				GuideMask.SetActive(false);
				GuidePanel.SetActive(false);
				isGuideState = false;
			}
			var rewardInfo = ManagerMediator.DataManager.GetTableData<TableTemplateLevelReward>(Model.LevelRewardValue + 1);
			if (CheckLevelReward(rewardInfo))
			{
				LevelLight.SetActive(false);
				LevelReward.transform.GetComponent<Tween>().enabled = false;
				LevelReward.transform.localScale = new Vector3(1, 1, 1);
				UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
				{
					UIName = UIDefine.Name.StageReward,
					ShowParams = new object[]
					{
						rewardInfo.ItemID[0], rewardInfo.ItemNumber[0],
						rewardInfo.ItemID[1], rewardInfo.ItemNumber[1],
						rewardInfo.ItemID[2], rewardInfo.ItemNumber[2]
					}
				});
				// Saving the new index and rerunning RefreshStars updates the target label and the
				// highlight for the following row.
				Model.SaveLevelReward(Model.LevelRewardValue + 1);
				StartCoroutine(RefreshStars());
			}
			else
			{
				ShowLevelRewardInfo(true, rewardInfo);
			}
		}

		/// <summary>
		/// Reads exactly three items from info, so info must be non-null when open is true. The
		/// mask is shared with the star reward popup.
		/// </summary>
		public void ShowLevelRewardInfo(bool open, TableTemplateLevelReward info = null)
		{
			if (open)
			{
				for (int i = 0; i < 3; ++i)
				{
					var itemInfo = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(info.ItemID[i]);
					RSpriteLoader.SetSprite(LevelRewardIconImage[i], itemInfo.SpriteId);
					LevelRewardDescText[i].text = "x" + info.ItemNumber[i];
				}
			}

			GameObjectHelper.SetActiveSilent(LevelRewardInfoGo, open);
			GameObjectHelper.SetActiveSilent(RewardMaskGo, open);
		}

		/// <summary>
		/// Compares the total stars earned, StarRewardStarNumber, with the row's Index. The display
		/// uses OldStarRewardStarNumber, the count already animated.
		/// </summary>
		public bool CheckStarReward(TableTemplateStarReward info)
		{
			return Model.StarRewardStarNumber >= info.Index;
		}
		
		public void OpenVideoForItem(int type)
		{
			// In this mode 15 energy is added straight away instead of opening the video-for-item
			// screen.
			if (Model.IsAllNotHave)
			{
				Model.AddEnergy(15);
			}
			else
			{
				UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
				{
					UIName = UIDefine.Name.VideoForItem,
					ShowParams = new object[]
					{
						type
					}
				});
			}
		}

		/// <summary>
		/// Type 0 hides the map guide and type 1 shows it with GuideDesc2. Any other value changes
		/// nothing.
		/// </summary>
		public void CheckGuideDesc(int type)
		{
			if (type == 0)
			{
				Finger.SetActive(false);
				GuideMask.SetActive(false);
				GuidePanel.SetActive(false);
			}

			if (type == 1)
			{
				Finger.SetActive(true);
				GuidePanel.SetActive(true);
				GuideMask.SetActive(true);
				MapButton.transform.SetAsLastSibling();
				GuideDesc.text = ManagerMediator.TextDict.GetString(TextDictType.GuideDesc2);
			}
		}

		/// <summary>
		/// Mirrors OpenLevelReward for stars. If the target is reached, it opens StageReward with
		/// the three items and the row's Index as a seventh parameter. Otherwise it shows the
		/// items.
		/// </summary>
		public void OpenStarReward()
		{
			if (isGuideState)
			{
				Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.Dispatch(101, true);
				StarFinger.SetActive(false);
				GuideMask.SetActive(false);
				GuidePanel.SetActive(false);
				isGuideState = false;
			}
			TableTemplateStarReward rewardInfo;
			if (UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.StarRewardValue == 0)
			{
				rewardInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(Model.StarRewardValue + 1);
			}
			else
			{
				rewardInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(Model.StarRewardValue).Next);
			}
			if (CheckStarReward(rewardInfo))
			{
				// The highlight is computed from the displayed count before the save below changes
				// the counts.
				StarLight.SetActive(Model.OldStarRewardStarNumber >= rewardInfo.Index);
				StarReward.transform.GetComponent<Tween>().enabled = Model.OldStarRewardStarNumber >= rewardInfo.Index;
				StarReward.transform.localScale = new Vector3(1, 1, 1);
				UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
				{
					UIName = UIDefine.Name.StageReward,
					ShowParams = new object[]
					{
						rewardInfo.ItemID[0], rewardInfo.ItemNumber[0],
						rewardInfo.ItemID[1], rewardInfo.ItemNumber[1],
						rewardInfo.ItemID[2], rewardInfo.ItemNumber[2],
						rewardInfo.Index
					}
				});
				// The claimed row's TemplateId becomes the new StarRewardValue, which moves the
				// Next lookup forward. The row's Index is passed negated to SaveStarRewardNumber.
				Model.SaveStarRewardValue(rewardInfo.TemplateId);
				Model.SaveStarRewardNumber(-rewardInfo.Index);
				StartCoroutine(RefreshStars());
			}
			else
			{
				ShowStarRewardInfo(true, rewardInfo);
			}
		}

		public void ShowStarRewardInfo(bool open, TableTemplateStarReward info = null)
		{
			if (open)
			{
				for (int i = 0; i < 3; ++i)
				{
					var itemInfo = ManagerMediator.DataManager.GetTableData<TableTemplateItem>(info.ItemID[i]);
					RSpriteLoader.SetSprite(StarRewardIconImage[i], itemInfo.SpriteId);
					StarRewardDescText[i].text = "x" + info.ItemNumber[i];
				}
			}

			GameObjectHelper.SetActiveSilent(StarRewardInfoGo, open);
			GameObjectHelper.SetActiveSilent(RewardMaskGo, open);
		}

		void LightAni()
		{
			// A loop left from an earlier show is stopped first, so one loop turns the light.
			ManagerMediator.TaskQueueManager.StopGroup("LightMainAni");
			ManagerMediator.TaskQueueManager.LoopAction(delegate
			{
				// Light steps happen every 0.1 seconds, so a full 360 degrees takes 2.4 seconds.
				RotateLight(isShineRotate * 15);
				isShineRotate++;
				if (isShineRotate >= 24)
				{
					isShineRotate = 0;
				}
			}, 0.1f, false, "LightMainAni");
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// The light loop is not stopped in OnHide, so it is stopped here when the view is
			// destroyed.
			ManagerMediator.TaskQueueManager.StopGroup("LightMainAni");
		}

		void RotateLight(float angle)
		{
			Light.localEulerAngles = new Vector3(0, 0, angle);
		}

		protected override void OnHide()
		{
			Singleton<CountDownTimeManager>.Instance.RemoveFromTimeCalc("RedPacketRemindCountDown");

			// The group name must be built the same way as in AddPlayAction, or the cloud loop
			// will keep running after the view is hidden.
			ManagerMediator.TaskQueueManager.StopGroup(new[] {UIName.ToString(), "PlayYunAction"}.LinkText());
			_isShowRedPacketRemind = false;
		}

		/// <summary>
		/// Updates the level and star reward widgets and animates stars earned since the last
		/// display. Each new star flies from a StarPos anchor to the star icon, and the bar
		/// advances one star per arrival. Afterwards it may open Achievement, go to the map or
		/// start a reward guide. It ends by playing the background music.
		/// </summary>
		public IEnumerator RefreshStars()
		{
			TableTemplateStarReward info;
			TableTemplateLevelReward rewardInfo = ManagerMediator.DataManager.GetTableData<TableTemplateLevelReward>(Model.LevelRewardValue + 1);
			CheckLevelReward(rewardInfo);
			LevelReText.text = "到达关卡" + rewardInfo.Level + "领取";
			if (Model.StarRewardValue == 0)
			{
				info = ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(Model.StarRewardValue + 1);
			}
			else
			{
				info = ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(ManagerMediator.DataManager.GetTableData<TableTemplateStarReward>(Model.StarRewardValue).Next);
			}
			// The fill is the displayed count over the target, capped at 1. For example, 4 of 6
			// gives 0.667 and 7 of 6 gives 1.
			StarRewardFillImage.fillAmount = Math.Min((float)Model.OldStarRewardStarNumber / info.Index, 1f);
            StarRewardText.text = Model.OldStarRewardStarNumber + "/" + info.Index;
			// len is the number of stars earned but not yet shown. For each of them one star is
			// loaded, 0.3 seconds apart.
			int len = Model.StarRewardStarNumber - Model.OldStarRewardStarNumber;
			if (len > 0)
			{
				// While the stars fly, the map button shows the previous level. After the button
				// animation below it switches to the current level.
				MapLevel.text = "第" + (Model.Level - 1).ToString() + "关";
				GameObjectHelper.SetActiveSilent(TouchMask, true);
				yield return new WaitForSeconds(0.2f);
				var pos = Star.transform.position;
				var rewardPos = StarReward.transform.position;
				int count = 0;
				var acts = new[]{"xiaochu", "lianji", "texiao"};
				for (int i = 0; i < len; i++)
				{
					// The callbacks keep their own copy of the star's slot; they run after the loop.
					int slot = i;
					RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_zhujiemian_xinxin.prefab", true, GameController.Instance.EffectsLayer,
						(ok, go) =>
						{
							if (ok)
							{
								var star = (GameObject) go;
								if (len == 1)
								{
									star.transform.position = StarPos[1].position;
								}
								else
								{
									star.transform.position = StarPos[slot].position;
								}
								// count goes up as each star loads, so the cat plays the acts in
								// load order.
								PlayDog(acts[count], 0);
								ManagerMediator.AudioManager.PlayAudio(AudioId.MainUIGetStar);
								count++;
								star.transform.DOMove(pos, 0.2f).SetDelay(1.5f).OnComplete(
									() =>
									{
										// The sound id is offset by the star's slot, so each star
										// in a run plays a different sound.
										ManagerMediator.AudioManager.PlayAudio((AudioId)(200030 + slot));
										RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_xinxinjiangli_shouji.prefab", true, GameController.Instance.EffectsLayer,
											(ok2, go2) =>
											{
												if (ok2)
												{
													var xinxin = (GameObject) go2;
													xinxin.transform.position = rewardPos;
													UnityEngine.Object.Destroy(xinxin, 1);
												}
											});
										squeStar = DOTween.Sequence();
										squeStar.Append(StarReward.transform.DOScale(1.2f, 0.1f));
										squeStar.Append(StarReward.transform.DOScale(1f, 0.1f));

										// Every landing star adds one to the displayed count and
										// updates the bar and the label. The last landing brings
										// Old up to the total earned.
										Model.OldStarRewardStarNumber++;
										StarRewardFillImage.fillAmount = Math.Min((float) Model.OldStarRewardStarNumber / info.Index, 1f);
										StarRewardText.text = Model.OldStarRewardStarNumber + "/" + info.Index;
										UnityEngine.Object.Destroy(star, 0.5f);
									});
							}
						});
					yield return new WaitForSeconds(0.3f);
				}

				// 1.7 seconds covers the last star's 1.5-second delay plus its 0.2-second move.
				yield return new WaitForSeconds(1.7f);
				// Except on level 10 or when the target row's Index is 6, ChangeCat(-4) is
				// dispatched and plays the lianji action with talk 2.
				if (Model.Level != 10 && info.Index != 6)
				{
					SignalManager.ViewSignalManager.IdiomMainUIChangeCatSignal.Dispatch(-4);
					yield return new WaitForSeconds(1);
				}

				MapButton.GetComponent<Animation>().Play();
				yield return new WaitForSeconds(0.3f);
				MapLevel.text = "第" + Model.Level.ToString() + "关";
				yield return new WaitForSeconds(0.3f);
				GameObjectHelper.SetActiveSilent(TouchMask, false);
				if (Model.Level == 9 && !Model.IsAllNotHave)
				{
					UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
					{
						UIName = UIDefine.Name.Achievement,
					});
				}
				else
				{
					// Goes straight to the map only when neither the star target nor the next
					// level reward has been reached. Otherwise the player stays here to claim it.
					if (Model.OldStarRewardStarNumber < info.Index)
					{
						TableTemplateLevelReward rewardInfo2 = ManagerMediator.DataManager.GetTableData<TableTemplateLevelReward>(Model.LevelRewardValue + 1);
						if (!CheckLevelReward(rewardInfo2))
						{
							GotoMap();
						}
					}
				}
			}

			// This runs whether or not stars were animated. A reachable level reward lights up,
			// and on level 10 the level-reward guide 102 starts.
			TableTemplateLevelReward rewardInfo3 = ManagerMediator.DataManager.GetTableData<TableTemplateLevelReward>(Model.LevelRewardValue + 1);
			if (CheckLevelReward(rewardInfo3))
			{
				LevelLight.SetActive(true);
				LevelReward.transform.GetComponent<Tween>().enabled = true;
				if (Model.Level == 10)
				{
					isGuideState = true;
					LevelFinger.SetActive(true);
					GuideMask.SetActive(true);
					Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.Dispatch(102, false);
					GuidePanel.SetActive(true);
					GuideDesc.fontSize = 25;
					GuideDesc.text = ManagerMediator.TextDict.GetString(TextDictType.GuideDesc3);
				}
			}

			// A reachable star reward lights up. When the target row's Index is 6, the star-reward
			// guide 101 starts.
			if (CheckStarReward(info))
			{
				if (info.Index == 6)
				{
					isGuideState = true;
					StarFinger.SetActive(true);
					GuideMask.SetActive(true);
					Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomGuideSignal.Dispatch(101, false);
					GuidePanel.SetActive(true);
					GuideDesc.text = ManagerMediator.TextDict.GetString(TextDictType.GuideDesc1);
				}
				StarLight.SetActive(true);
				StarReward.transform.GetComponent<Tween>().enabled = true;
			}
			ManagerMediator.AudioManager.PlayAudio(AudioId.Bgm);
		}

		public void Refresh()
		{
			SetGold();
			RefreshDailyData();
			RefreshSignRedDot();
		}

		/// <summary>
		/// On the first refresh of a new day, the pass count, the item-use count and the four daily
		/// mission flags are reset. LastLoginTime is in milliseconds, as the division by 1000
		/// shows.
		/// </summary>
		public void RefreshDailyData()
		{
			if (!ManagerMediator.SystemTimeManager.IsToday(Singleton<IdiomModel>.Instance.LastLoginTime))
			{
				Singleton<IdiomModel>.Instance.PassCount = 0;
				Singleton<IdiomModel>.Instance.UseItemCount = 0;
				for (int i = 0; i < 4; ++i)
				{
					UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.DailyMissionData[i] = false;
				}
			}

			Singleton<IdiomModel>.Instance.LastLoginTime = ManagerMediator.SystemTimeManager.ServerTime;
			// LastLoginTime has just been set to the server time, so endTime is today's local
			// date. LoginDays goes up once for each new date string seen.
			var startTime = TimeZoneInfo.ConvertTime(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), TimeZoneInfo.Local);
			DateTime endTime = startTime.AddSeconds(Singleton<IdiomModel>.Instance.LastLoginTime / 1000);
			if (Singleton<IdiomModel>.Instance.LastLoginDate != endTime.Date.ToString())
			{
				Singleton<IdiomModel>.Instance.LoginDays += 1;
				Singleton<IdiomModel>.Instance.LastLoginDate = endTime.Date.ToString();
			}

			Singleton<IdiomModel>.Instance.SaveData();
		}

		public void SetGold()
		{
			txt_Gold.text = Model.Gold.ToString();
			txt_SilverCoin.text = Model.SilverCoin.ToString();
			MapLevel.text = "第" + Model.Level.ToString() + "关";
		}

		public void EnergyEffect(Vector3 position)
		{
			if (!Model.CheckEnergyLack())
			{
				GameObjectHelper.SetActiveSilent(TouchMask, true);
				RInstancePrefabLoader.Load("Prefabs/UIEffects/Energy.prefab", true, transform,
					delegate(bool ok, UnityEngine.Object go) {
						if (ok)
						{
							var effect = (GameObject) go;
							effect.transform.position = EnergyIcon.position;
							effect.transform.DOMove(position, 1);
						}
					}
				);
			}
		}

		private void Update()
		{
			NewerRedCoinUpdate();
		}

		/// <summary>
		/// Called every second. Energy regenerates one point per 300 seconds of server time, up to
		/// MaxEnergy, and the timer label is updated. LastGetEnergyTime is in seconds. A value of 0
		/// or less means it was never set, so energy is filled to the maximum and the clock starts
		/// now.
		/// </summary>
		public void EnergyRefresh()
		{
			if (UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.LastGetEnergyTime <= 0)
			{
				UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.Energy = Model.MaxEnergy;
				UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.LastGetEnergyTime = ManagerMediator.SystemTimeManager.ServerTime / 1000;
				UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Save();
			}
			else
			{
				if (UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.Energy < Model.MaxEnergy)
				{
					// For example, 700 seconds since the stamp gives 2 points. The stamp then
					// moves forward by 600, which keeps the remaining 100 seconds toward the next
					// point.
					var recovered = (int) (ManagerMediator.SystemTimeManager.ServerTime / 1000 - UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.LastGetEnergyTime) / 300;

					if (recovered > 0)
					{
						UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.Energy = UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.Energy + recovered;

						// When the points would go past the cap, energy is clamped to the cap and
						// the stamp is left where it was.
						if (UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.Energy > Model.MaxEnergy)
						{
							UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.Energy = Model.MaxEnergy;
						}
						else
						{
							UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.LastGetEnergyTime += recovered * 300;
						}

						UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Save();
					}
				}
			}

			int energy = UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.Energy;
			long remindTime = 300 - (ManagerMediator.SystemTimeManager.ServerTime / 1000 - UnitySingletonPersistent<UnitySDKManager>.Instance.GameRecord.Role.LastGetEnergyTime);

			EnergyValue.text = energy.ToString();

			// While infinite energy lasts, the label shows its remaining time instead. For
			// example, 125 seconds shows as 02:05.
			if (ManagerMediator.SystemTimeManager.ServerTime / 1000 < Model.EnergyInfinityTime)
			{
				var remainSecond = (Model.EnergyInfinityTime - (int)(ManagerMediator.SystemTimeManager.ServerTime / 1000));
				UnIcon.SetActive(true);
				EnergyTime.text = (remainSecond / 60).ToString("D2") + ":" + (remainSecond % 60).ToString("D2");
			}
			else
			{
				// Below the cap the label counts down to the next point. At the cap it shows the
				// full-energy text.
				EnergyTime.text = (energy < Model.MaxEnergy) ? ((remindTime / 60).ToString("D2") + ":" + (remindTime % 60).ToString("D2")) : "已满";
				UnIcon.SetActive(false);
			}
		}

		public void PassRedPacketEvent(bool isShow)
		{
			GameObjectHelper.SetActiveSilent(PassRedPacketView, isShow);
		}

		void showVideoSuccess()
		{
		}

		/// <summary>
		/// The red point and its count show only while turntable spins remain.
		/// </summary>
		public void SetTurnNum()
		{
			
			if (Model.RemainTimesTurntable > 0)
			{
				txt_Turn.text = Model.RemainTimesTurntable.ToString();
				RedPoint.SetActive(true);
			}
			else
			{
				RedPoint.SetActive(false);
			}
		}

		/// <summary>
		/// Drifts clouds across the screen. After a random 3 to 6 second delay, a loop runs with
		/// its interval re-rolled between 12 and 20 seconds each time. Each run moves either Yun1
		/// and Yun4 or Yun2 and Yun3, with equal chance, since the int Random.Range(1, 3) returns 1
		/// or 2.
		/// </summary>
		private void AddPlayAction()
		{
			GameObjectHelper.SetActiveSilent(Yun1.gameObject,false);
			GameObjectHelper.SetActiveSilent(Yun2.gameObject,false);
			
			// A loop from an earlier show is stopped first, so only one cloud loop runs at a time.
			ManagerMediator.TaskQueueManager.StopGroup(new[] {UIName.ToString(), "PlayYunAction"}.LinkText());
			ManagerMediator.TaskQueueManager.DelayAction(delegate
			{
				ManagerMediator.TaskQueueManager.LoopAction(delegate
					{
						if (UnityEngine.Random.Range(1, 3) == 1)
						{
							var isLeft = UnityEngine.Random.Range(1, 3) == 1;
							// Scale is 1.0 to 1.9. A negative x scale mirrors the cloud so it
							// faces its direction of travel; Yun2 and Yun3 use the opposite sign
							// from Yun1 and Yun4.
							var startLen = 1 + UnityEngine.Random.Range(0, 10) / 10f;
							Yun1.transform.localScale = new Vector3(isLeft ? startLen : -startLen, startLen, startLen);
							MoveYun(Yun1, isLeft ? Yun1Pos1.localPosition : Yun1Pos2.localPosition, isLeft ? Yun1Pos2.localPosition : Yun1Pos1.localPosition);
							var isLeft2 = UnityEngine.Random.Range(1, 3) == 1;
							var startLen2 = 1 + UnityEngine.Random.Range(0, 10) / 10f;
							Yun4.transform.localScale = new Vector3(isLeft2 ? startLen2 : -startLen2, startLen2, startLen2);
							MoveYun(Yun4, isLeft2 ? Yun4Pos1.localPosition : Yun4Pos2.localPosition, isLeft2 ? Yun4Pos2.localPosition : Yun4Pos1.localPosition);
						}
						else
						{
							var isLeft = UnityEngine.Random.Range(1, 3) == 1;
							var startLen = 1 + UnityEngine.Random.Range(0, 10) / 10f;
							Yun2.transform.localScale = new Vector3(isLeft ? -startLen : startLen, startLen, startLen);
							MoveYun(Yun2, isLeft ? Yun2Pos1.localPosition : Yun2Pos2.localPosition, isLeft ? Yun2Pos2.localPosition : Yun2Pos1.localPosition);
							var isLeft3 = UnityEngine.Random.Range(1, 3) == 1;
							var startLen3 = 1 + UnityEngine.Random.Range(0, 10) / 10f;
							Yun3.transform.localScale = new Vector3(isLeft3 ? -startLen3 : startLen3, startLen3, startLen3);
							MoveYun(Yun3, isLeft3 ? Yun3Pos1.localPosition : Yun3Pos2.localPosition, isLeft3 ? Yun3Pos2.localPosition : Yun3Pos1.localPosition);
						}
					}, () => (UnityEngine.Random.Range(12f, 20f)), true,
					new[] {UIName.ToString(), "PlayYunAction"}.LinkText());
			}, UnityEngine.Random.Range(3f, 6f), new[] {UIName.ToString(), "PlayYunAction"}.LinkText());
		}

		/// <summary>
		/// Restarts a cloud's tween from startPos to endPos over 7 to 10 seconds in RectPosition
		/// mode. Any move in progress is killed first.
		/// </summary>
		public void MoveYun(Tween tween, Vector3 startPos, Vector3 endPos)
		{
			tween.KillActing();
			GameObjectHelper.SetActiveSilent(tween.gameObject, true);
			tween.ActingType = ActingType.RectPosition;
			tween.TweenData.Time = UnityEngine.Random.Range(7f, 10f);
			tween.TweenData.From = startPos;
			tween.TweenData.To = endPos;
			tween.PerformActing();
			// The last move's listener is replaced, so the hide handler runs once per move.
			tween.OnStop.RemoveAllListeners();
			tween.OnStop.AddListener(delegate { GameObjectHelper.SetActiveSilent(tween.gameObject, false); });
		}

		void showVideoFail()
		{
			
		}

		/// <summary>
		/// The callback runs on each tick of the 15-second countdown and acts only when it reaches
		/// 0. OnHide removes the countdown by the same name.
		/// </summary>
		public void OpenRedPacketRemindCountDown()
		{
			Singleton<CountDownTimeManager>.Instance.AddEveryDelegateToTimeCalc("RedPacketRemindCountDown", 15f, delegate(int pTime)
				{
					if (pTime <= 0)
					{
						_isShowRedPacketRemind = true;
					}
				}
			);
		}
		/// <summary>
		/// Hides the bubble, the upper bar and the map button while the GeXingHua screen is open.
		/// ChangeCat(-1) or (-2) shows them again.
		/// </summary>
		public void OpenCat()
		{
			Talk.SetActive(false);
			Upper.gameObject.SetActive(false);
			MapButton.gameObject.SetActive(false);
			Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
			{
				UIName = UIDefine.Name.GeXingHua
			});
		}

		/// <summary>
		/// Negative ids are commands. -1 restores the hidden UI, -2 also plays an action with a
		/// line, and -3 to -7 each play a fixed action with talk 1 to 5. Any other id loads Cat{id}
		/// as the new cat.
		/// </summary>
		public void ChangeCat(int id)
		{
			if (id == -1)
			{
				Upper.gameObject.SetActive(true);
				MapButton.gameObject.SetActive(true);
			}
			else if (id == -2)
			{
				Upper.gameObject.SetActive(true);
				MapButton.gameObject.SetActive(true);
				PlayDog("texiao", 6);
			}
			else if (id == -3)
			{
				PlayDog("jieshu", 1);
			}
			else if (id == -4)
			{
				PlayDog("lianji", 2);
			}
			else if (id == -5)
			{
				PlayDog("texiao", 3);
			}
			else if (id == -6)
			{
				PlayDog("xiaochu", 4);
			}
			else if (id == -7)
			{
				PlayDog("xiaochu", 5);
			}
			else
			{
				RInstancePrefabLoader.Load("Prefabs/Game3D/Cat" + id + ".prefab", true, Animals,
					delegate(bool ok1, UnityEngine.Object go1)
					{
						if (ok1)
						{
							// The old cat is destroyed only after the new one has loaded, so kcDog
							// always points at a cat during the swap.
							var oldCat = kcDog;
							kcDog = (GameObject) go1;
							if (id == 0 || id == 2)
							{
								Talk.transform.localPosition = new Vector3(0, 200, 0);
							}
							else if (id == 4)
							{
								Talk.transform.localPosition = new Vector3(0, 220, 0);
							}
							else
							{
								Talk.transform.localPosition = new Vector3(0, 260, 0);
							}

							PlayDog("jieshu", 0);
							if (oldCat != null)
							{
								GameObjectHelper.Destroy(oldCat);
							}
						}
					});
			}
		}
		/// <summary>
		/// -1 only restores the UI that OpenTable hid. Any other id destroys the current background
		/// at once and loads BG{id} under Bg.
		/// </summary>
		public void ChangeTable(int id)
		{
			if (id == -1)
			{
				Upper.gameObject.SetActive(true);
				MapButton.gameObject.SetActive(true);
			}
			else
			{
				if (bgGo != null)
				{
					UnityEngine.Object.Destroy(bgGo);
				}


				RInstancePrefabLoader.Load("Prefabs/Game3D/BG" + id + ".prefab", true, Bg,
					delegate(bool ok1, UnityEngine.Object go1)
					{
						if (ok1)
						{
							bgGo = (GameObject) go1;
						}
					});
			}
		}
		/// <summary>
		/// Hides the bubble, the upper bar and the map button while the Table screen is open.
		/// ChangeTable(-1) shows them again.
		/// </summary>
		public void OpenTable()
		{
			Talk.SetActive(false);
			Upper.gameObject.SetActive(false);
			MapButton.gameObject.SetActive(false);
			Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
			{
				UIName = UIDefine.Name.Table
			});
		}

		/// <summary>
		/// If the level input field has text, it is parsed and saved as the current level before
		/// going on. A value of 0 or less shows a prompt and stops. Then the GameFail screen opens
		/// with parameter 0.
		/// </summary>
		public void GotoMap()
		{
			GuidePanel.SetActive(false);
			if (!string.IsNullOrEmpty(LevelInputField.text))
			{
				var level = LevelInputField.text.ToInt();
				if (level <= 0)
				{
					UISignalManager.Instance.ShowPromptSignal.Dispatch(string.Format("请输入有效关卡，> 0"));
					return;
				}

				Model.Level = level;
				Model.SaveData();
			}

			Finger.SetActive(false);
			UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
			{
				UIName = UIDefine.Name.GameFail,
				ShowParams = new object[] {0}
			});
		}
		#region NewerRedCoin

		/// <summary>
		/// Resets the red-coin timers and closes any open GetRedCoin screen. On levels above 2
		/// other than 10, the first call with login state 0 opens the seven-day sign screen if its
		/// red dot is set; the state is then set to 1 so it does not open again. Then the avatar,
		/// the money, the counts and every red dot are refreshed.
		/// </summary>
		public void InitNewerRedCoin()
		{
			if (Model.IsAllNotHave)
			{
				return;
			}

			Singleton<NewerRedCoinModel>.Instance.curTime = 0;
			Singleton<NewerRedCoinModel>.Instance.curOnlineTime = 0;
			Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.GetRedCoin);
			if (Model.Level > 2 && Model.Level != 10)
			{
				if (Singleton<NewerRedCoinModel>.Instance.GetFirstLoginState() == 0)
				{
					if (Singleton<NewerRedCoinModel>.Instance.GetSignRedDotState() && !IdiomSDKManager.IsAllNotHave())
					{
						UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
						{
							UIName = UIDefine.Name.SevenDaySign,
						});
					}
				}

				Singleton<NewerRedCoinModel>.Instance.SetFirstLoginState(1);
			}
			StartCoroutine(LoadHeadIcon());
			SetNewerRedCoinMoney(Singleton<NewerRedCoinModel>.Instance.playerInfo.longData.redPackCoin);
			RefreshVideoNum(Singleton<NewerRedCoinModel>.Instance.GetVideoRecRedNum());
			RefreshFreeNum(Singleton<NewerRedCoinModel>.Instance.GetFreeRecRedNum());
			RefreshFreeRedDot();
			RefreshVideoRedDot();
			RefreshTiXianRedDot();
			RefreshWalletRedDot();
			RefreshSignRedDot();
		}

		/// <summary>
		/// Runs every frame from Update. Every GetOpenRedCoinTime seconds, one video reward is
		/// added and GetRedCoin opens with a random amount and type 3, but only on levels above 2
		/// other than 10, when the model allows it and the main UI is on top. Base info is saved on
		/// each interval even when the screen does not open.
		/// </summary>
		public void NewerRedCoinUpdate()
		{
			if (Model.IsAllNotHave)
			{
				return;
			}
			Singleton<NewerRedCoinModel>.Instance.curTime += Time.deltaTime;
			Singleton<NewerRedCoinModel>.Instance.curOnlineTime += Time.deltaTime;
			if (Singleton<NewerRedCoinModel>.Instance.curTime >= ConfigManager.AppInfoConfig.GetOpenRedCoinTime())
			{
				Singleton<NewerRedCoinModel>.Instance.curTime = 0;
				Debug.LogError(Singleton<NewerRedCoinModel>.Instance.isShowRedCoinView);
				Debug.LogError(IdiomSDKManager.IsAllNotHave());
				Debug.LogError(Singleton<NewerRedCoinModel>.Instance.IsTopUIMain());
				if (Model.Level > 2 && Model.Level != 10 && Singleton<NewerRedCoinModel>.Instance.isShowRedCoinView && !IdiomSDKManager.IsAllNotHave() && Singleton<NewerRedCoinModel>.Instance.IsTopUIMain())
				{
					Singleton<NewerRedCoinModel>.Instance.AddVideoRecRedNum(1);
					RefreshVideoNum(Singleton<NewerRedCoinModel>.Instance.GetVideoRecRedNum());
					UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
					{
						UIName = UIDefine.Name.GetRedCoin,
						ShowParams = new object[]
						{
							Singleton<NewerRedCoinModel>.Instance.videoRecRedMoneyList[
								UnityEngine.Random.Range(0, Singleton<NewerRedCoinModel>.Instance.videoRecRedMoneyList.Count)],
							3
						}
					});
				}

				Singleton<NewerRedCoinModel>.Instance.SaveBaseInfo();
			}
			// Online time is counted in whole seconds. If the countdown is not running,
			// curOnlineTime keeps growing until it is.
			if (Singleton<NewerRedCoinModel>.Instance.curOnlineTime >= 1f)
			{
				if (Singleton<NewerRedCoinModel>.Instance.isWorkTimeCountDown)
				{
					Singleton<NewerRedCoinModel>.Instance.curOnlineTime = 0;
					Singleton<NewerRedCoinModel>.Instance.AddOnlineTime();
				}
			}
		}

		/// <summary>
		/// Downloads the avatar from the model's URL. On failure the head icon is left as it was;
		/// the request is disposed either way.
		/// </summary>
		IEnumerator LoadHeadIcon()
		{
			UnityWebRequest webRequest = UnityWebRequestTexture.GetTexture(Singleton<NewerRedCoinModel>.Instance.GetAvater());
			yield return webRequest.SendWebRequest();
			if (webRequest.isNetworkError || webRequest.isHttpError)
			{
			}
			else
			{
				Texture2D texture = new Texture2D(132, 132);
				// The sprite takes the lower-left 132 × 132 pixels, so the downloaded texture must
				// be at least that size.
				Sprite spriteFromTexture = Sprite.Create(DownloadHandlerTexture.GetContent(webRequest), new Rect(0, 0, 132, 132), new Vector2(0.5f, 0.5f));
				HeadIcon.sprite = spriteFromTexture;
				Singleton<NewerRedCoinModel>.Instance.SetIsNeedInit(1);
			}
			webRequest.Dispose();
		}

		/// <summary>
		/// Sends the money request first, then opens the TiXian screen.
		/// </summary>
		public void CashBtnEvent()
		{
			ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
			NewerRedCoinMessage.Instance.SendLegalMoney();
			UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
			{
				UIName = UIDefine.Name.TiXian,
			});
		}

		public void SignBtnEvent()
		{
			ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
			UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
			{
				UIName = UIDefine.Name.SevenDaySign,
			});
		}

		public void WalletBtnEvent()
		{
			ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
			UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
			{
				UIName = UIDefine.Name.Wallet,
			});
		}

		/// <summary>
		/// Opens GetRedCoin with a random amount from the video list and type 3. With no rewards
		/// left, a prompt is shown instead. The count itself is not changed here.
		/// </summary>
		public void VideoBtnEvent()
		{
			ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
			if (Singleton<NewerRedCoinModel>.Instance.GetVideoRecRedNum() <= 0)
			{
				UISignalManager.Instance.ShowPromptSignal.Dispatch("已经领完了");
			}
			else
			{
				UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
				{
					UIName = UIDefine.Name.GetRedCoin,
					ShowParams = new object[]
					{
						Singleton<NewerRedCoinModel>.Instance.videoRecRedMoneyList[
							UnityEngine.Random.Range(0, Singleton<NewerRedCoinModel>.Instance.videoRecRedMoneyList.Count)],
						3
					}
				});
			}
		}

		/// <summary>
		/// Opens the task wall for this player's id and reports it as opened from mainview.
		/// </summary>
		public void LingHuaBtnEvent()
		{
			ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
			AllSDKManager.OpenIBX(Singleton<NewerRedCoinModel>.Instance.GetPlayerID());
			AllSDKManager.OpenTaskWallReport("mainview");
		}

		/// <summary>
		/// Like VideoBtnEvent, but it uses the free reward count, the free amount list and type 2.
		/// </summary>
		public void FreeBtnEvent()
		{
			ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
			if (Singleton<NewerRedCoinModel>.Instance.GetFreeRecRedNum() <= 0)
			{
				UISignalManager.Instance.ShowPromptSignal.Dispatch("已经领完了");
			}
			else
			{
				UISignalManager.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
				{
					UIName = UIDefine.Name.GetRedCoin,
					ShowParams = new object[]
					{
						Singleton<NewerRedCoinModel>.Instance.freeRecRedMoneyList[
							UnityEngine.Random.Range(0, Singleton<NewerRedCoinModel>.Instance.freeRecRedMoneyList.Count)],
						2
					}
				});
			}
		}

		public void SetNewerRedCoinMoney(long _num)
		{
			NewerRedCoinMoney.text = _num.ToString();
		}

		public void RefreshFreeNum(int _num)
		{
			FreeText.text = string.Format("剩余{0}次", _num);
		}

		public void RefreshVideoNum(int _num)
		{
			VideoText.text = string.Format("x{0}", _num);
		}

		/// <summary>
		/// The red-dot refreshers below all do nothing when IsAllNotHave is set. The Free and Video
		/// dots show while their counts are above 0; the others follow the model's state flags.
		/// </summary>
		public void RefreshSignRedDot()
		{
			if (Model.IsAllNotHave)
			{
				return;
			}
			GameObjectHelper.SetActiveSilent(SignRedDot, Singleton<NewerRedCoinModel>.Instance.GetSignRedDotState());
		}

		public void RefreshWalletRedDot()
		{
			if (Model.IsAllNotHave)
			{
				return;
			}
			GameObjectHelper.SetActiveSilent(WalletRedDot, Singleton<NewerRedCoinModel>.Instance.GetWalletRedDotState());
		}

		public void RefreshTiXianRedDot()
		{
			if (Model.IsAllNotHave)
			{
				return;
			}
			GameObjectHelper.SetActiveSilent(CashRedDot, Singleton<NewerRedCoinModel>.Instance.GetTiXianRedDotState());
		}

		public void RefreshFreeRedDot()
		{
			if (Model.IsAllNotHave)
			{
				return;
			}
			GameObjectHelper.SetActiveSilent(FreeRedDot, Singleton<NewerRedCoinModel>.Instance.GetFreeRecRedNum() > 0);
		}

		public void RefreshVideoRedDot()
		{
			if (Model.IsAllNotHave)
			{
				return;
			}
			GameObjectHelper.SetActiveSilent(VideoRedDot, Singleton<NewerRedCoinModel>.Instance.GetVideoRecRedNum() > 0);
		}

		#endregion
	}
}
