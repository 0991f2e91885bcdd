/*
 * Drives two idiom-game screens: a picker that browses six background themes and unlocks or
 * applies them, and a page of ten level buttons that shows progress and starts levels. TableUIView
 * holds a selected slot that the show parameters, FastBrowes and swipes on the backdrop all feed
 * into ChangeTable. ChangeTable reads lock data and ownership, toggles the unlock, claim and start
 * controls, and broadcasts the slot as a preview. Buying, claiming or starting saves ownership and
 * selection to the model. TetrisLevelElementView.Refresh lays out one page and wires each button
 * to StartGameCoroutine, which leads to StartGame, where progress and energy are checked before
 * the quiz view opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using com.bribevex.Common;
using com.bribevex.Context.Event;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using IFix;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    public class TableUIView : IdiomBaseUIView
    {
        /// <summary>
        /// In this view, the down and up callbacks set in InitAfterShow turn this backdrop into a
        /// swipe gesture.
        /// </summary>
        [AutoUIInject("Bg")]
        public EventTriggerListener Quit;

        [AutoUIInject("Panel/Up/Title")]
        public Text Title;

        [AutoUIInject("Panel/Bg1")]
        public Image TitleImage;

        [AutoUIInject("Panel/Left")]
        public EventTriggerListener Left;

        [AutoUIInject("Panel/Right")]
        public EventTriggerListener Right;

        [AutoUIInject("Panel/UnOpen")]
        public GameObject UnOpen;

        [AutoUIInject("Panel/UnOpen/Title")]
        public Text UnOpenTip;

        [AutoUIInject("Panel/Down/Open")]
        public GameObject Open;

        [AutoUIInject("Panel/Down/Open/UnLock/Text")]
        public Text OpenPrice;

        [AutoUIInject("Panel/Tips")]
        public GameObject Tips;

        [AutoUIInject("Panel/Tips/Title")]
        public Text TipsText;

        [AutoUIInject("Panel/Down/Open/UnLock")]
        public EventTriggerListener UnLock;

        [AutoUIInject("Panel/Down/Opened")]
        public GameObject Opened;

        [AutoUIInject("Panel/Down/Opened/Start")]
        public EventTriggerListener StartBtn;

        [AutoUIInject("Panel/Down/Back")]
        public EventTriggerListener Back;

        [AutoUIInject("Panel/Down/Unlock")]
        public EventTriggerListener UnlockFree;

        /// <summary>
        /// The theme slot being previewed, from 0 to _nums - 1. It indexes _titles, localIds and
        /// the SkinTitle_ sprites, and it is the value HaveTable and SelectTable store.
        /// </summary>
        private int _selectIndex;
        /// <summary>
        /// Theme names from the BGName text entry, split on commas. ChangeTable indexes this list
        /// directly by slot, so the entry needs at least _nums names.
        /// </summary>
        private List<string> _titles;
        /// <summary>
        /// Number of slots that FastBrowes wraps around.
        /// </summary>
        private int _nums = 6;
        /// <summary>
        /// Maps each slot to its id in the TableTemplateLock data and in CheckLock. For example,
        /// slot 3 uses id 8.
        /// </summary>
        private readonly int[] localIds = {2, 4, 6, 8, 10, 12};

        protected override void InitAfterShow()
        {
            base.InitAfterShow();
            _titles = ManagerMediator.TextDict.GetString(TextDictType.BGName).Split(',').ToList();
            // Param 0 picks the opening slot and falls back to the saved selection. Param 1 equal
            // to 0 shows the Tips banner on open; any other value, or its absence (-1), hides it.
            _selectIndex = ShowParams.GetParam(0, Model.SelectTable);
            var inType = ShowParams.GetParam(1, -1);
            if (inType == 0)
            {
                Tips.SetActive(true);
            }
            else
            {
                Tips.SetActive(false);
            }

            // Both controls are reset before ChangeTable decides which ones to show.
            UnlockFree.gameObject.SetActive(false);
            UnOpen.SetActiveSilent(false);
            // Both callbacks capture and share startPos and isDown, so an up event with no
            // matching down on the backdrop is ignored.
            var startPos = Vector3.zero;
            var isDown = false;
            Quit.OnDownDelegate = (go, data) =>
            {
                isDown = true;
                startPos = InputDevice.Instance.GetPosition();
            };
            Quit.OnUpDelegate = (go, data) =>
            {
                if (isDown == false)
                {
                    return;
                }

                isDown = false;
                Vector3 endPos = InputDevice.Instance.GetPosition();
                // Swipes shorter than a third of the screen width are dropped. Screen.width / 3 is
                // integer division, so a screen 1080 pixels wide gives a threshold of 360.
                if (Math.Abs(startPos.x - endPos.x) < Screen.width / 3)
                {
                    return;
                }

                // A finger moving right makes start minus end negative and selects the next slot.
                // For example, moving from x 100 to x 700 gives -600.
                var isNext = (startPos.x - endPos.x) < 0;
                FastBrowes(isNext);
            };
            ChangeTable();
        }

        /// <summary>
        /// Steps the preview one slot with wrap-around: next from 5 goes to 0, and previous from 0
        /// goes to 5. The Tips banner opened by param 1 is hidden after the first step.
        /// </summary>
        public void FastBrowes(bool isNext)
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            if (isNext)
            {
                if (_selectIndex + 1 < _nums)
                {
                    _selectIndex += 1;
                }
                else
                {
                    _selectIndex = 0;
                }
            }
            else
            {
                if (_selectIndex - 1 >= 0)
                {
                    _selectIndex += -1;
                }
                else
                {
                    _selectIndex = _nums - 1;
                }
            }
            Tips.SetActive(false);
            ChangeTable();
        }

        /// <summary>
        /// Shows the title and header art for _selectIndex, then sets the bottom controls from
        /// three facts. These are whether the slot is owned (HaveTable), whether CheckLock reports
        /// the lock as met (have, with its text written into tempTip through ref), and the lock
        /// Type, where 2 means a gold price.
        /// </summary>
        private void ChangeTable()
        {
            Title.text = _titles[_selectIndex];
            TitleImage.SetSprite($"SkinTitle_{_selectIndex}");
            string tempTip = "";
            var have = IdiomModel.Instance.CheckLock(localIds[_selectIndex], ref tempTip);
            var tableDate =
                ManagerMediator.DataManager.GetTableData<TableTemplateLock>(localIds[_selectIndex]);
            UnlockFree.gameObject.SetActive(false);
            if (Model.HaveTable.Contains(_selectIndex))
            {
                UnOpen.SetActiveSilent(false);
                Open.SetActiveSilent(false);
                // An owned slot offers Start only when it is not already the applied slot.
                Opened.SetActiveSilent(Model.SelectTable != _selectIndex);
            }
            else
            {
                UnOpen.SetActiveSilent(true);

                // The tip written by CheckLock is shown for every slot that is not owned, whether
                // or not the lock is met.
                UnOpenTip.text = tempTip;
                if (have)
                {
                    // Free unlock: the lock tip and a priced unlock left from the last theme are
                    // hidden and replaced by the claim banner and button.
                    if (tableDate.Type != 2)
                    {
                        UnOpen.SetActiveSilent(false);
                        Open.SetActiveSilent(false);
                        Tips.SetActive(true);
                        UnlockFree.gameObject.SetActive(true);
                        TipsText.text = "恭喜获得新的背景！点击“免费解锁”领取！";
                    }
                    else
                    {
                        // Type 2 with the lock met means the player pays Value gold through the
                        // unlock button. This branch only runs for Type 2, so the ternary always
                        // yields Value.
                        Open.SetActiveSilent(true);
                        OpenPrice.text = tableDate.Type == 2 ? tableDate.Value.ToString() : "";
                    }
                }
                else
                {
                    // When the condition is not met, only the lock tip remains visible.
                    Open.SetActiveSilent(false);
                }

                Opened.SetActiveSilent(false);
            }

            // This broadcast is only a preview. SelectTable stays unchanged until a purchase or
            // Start saves it.
            SignalManager.ViewSignalManager.IdiomMainUIChangeBGSignal.Dispatch(_selectIndex);
        }

        /// <summary>
        /// Marks the selected slot as owned and applied, charging the price of a type 2 lock, then
        /// hides every unlock control.
        /// </summary>
        public void CostCoinToTable()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            var tableDate = ManagerMediator.DataManager.GetTableData<TableTemplateLock>(localIds[_selectIndex]);
            // Gold is reduced by calling AddItem with a negative Value. Locks that are not Type 2
            // skip the charge, which lets the free claim reuse this method.
            if (tableDate.Type == 2) Model.AddItem((int)ItemType.GOLD, -tableDate.Value);
            // Ownership and selection are both saved, so a newly unlocked theme is applied at once
            // rather than only owned.
            Model.SaveHaveTable(_selectIndex);
            Model.SaveSelectTable(_selectIndex);
            UnOpen.SetActiveSilent(false);
            Open.SetActiveSilent(false);
            UnlockFree.gameObject.SetActiveSilent(false);
            Tips.SetActiveSilent(false);
            
            // The confirmation prompt ends with the slot's title taken from _titles.
            Singleton<UISignalManager>.Instance.ShowPromptSignal.Dispatch($"恭喜获得新的背景-{_titles[_selectIndex]}");
        }

        /// <summary>
        /// Paid and free unlocks share this path. CostCoinToTable decides from the lock Type
        /// whether to charge.
        /// </summary>
        public void UnLockEvent()
        {
            CostCoinToTable();
        }

        /// <summary>
        /// Applies the previewed slot and also records it as owned, then closes the picker.
        /// </summary>
        public void StartEvent()
        {
            Model.SaveSelectTable(_selectIndex);
            Model.SaveHaveTable(_selectIndex);
            CloseUI();
        }

        /// <summary>
        /// CloseUI broadcasts -1 first and the saved selection is dispatched after it, so listeners
        /// end on the applied theme rather than on the last preview.
        /// </summary>
        public void BackEvent()
        {
            CloseUI();
            //变回原来的背景
            SignalManager.ViewSignalManager.IdiomMainUIChangeBGSignal.Dispatch(Model.SelectTable);
        }

        /// <summary>
        /// Shared close path: plays the click sound, shows the ball-set panel, closes this UI by
        /// UIName and broadcasts -1 as the background index.
        /// </summary>
        private void CloseUI()
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
            SignalManager.ViewSignalManager.BallSetPanelShowStatusSignal.Dispatch(true);
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName);
            SignalManager.ViewSignalManager.IdiomMainUIChangeBGSignal.Dispatch(-1);
        }

        /// <summary>
        /// Drops the swipe closures so a hidden view keeps no gesture state. InitAfterShow creates
        /// fresh ones, with isDown cleared, on each show.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            Quit.OnUpDelegate = null;
            Quit.OnDownDelegate = null;
        }
    }

    /// <summary>
    /// One page of ten level buttons. Page dataIndex holds levels dataIndex*10+1 to
    /// dataIndex*10+10, and every per-slot array is indexed by slot 0 to 9.
    /// </summary>
    public class TetrisLevelElementView : AutoInjectUI
    {
        [AutoUIInject("Level/Level_?", 0, 10)]//level按钮
        public EventTriggerListener[] ClickStage;
        [AutoUIInject("Level/Level_?", 0, 10)]
        public Transform[] trans_levels;
        [AutoUIInject("Level/Level_?", 0, 10)]
        public Image[] img_levels;
        [AutoUIInject("Level/Level_?", 0, 10)]
        public Button[] Button;
        [AutoUIInject("Level/Level_?/Num", 0, 10)]
        public Text[] txt_levels;
        [AutoUIInject("Level/Level_?/Ring", 0, 10)]
        public GameObject[] obj_Ring;
        [AutoUIInject("Level/Level_?/Pass/Star", 0, 10)]
        public GameObject[] Obj_Stars;
        /// <summary>
        /// There is one star array per slot because each path names a fixed level child. SetStarNum
        /// chooses among them by slot.
        /// </summary>
        [AutoUIInject("Level/Level_0/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum1;
        [AutoUIInject("Level/Level_1/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum2;
        [AutoUIInject("Level/Level_2/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum3;
        [AutoUIInject("Level/Level_3/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum4;
        [AutoUIInject("Level/Level_4/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum5;
        [AutoUIInject("Level/Level_5/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum6;
        [AutoUIInject("Level/Level_6/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum7;
        [AutoUIInject("Level/Level_7/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum8;
        [AutoUIInject("Level/Level_8/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum9;
        [AutoUIInject("Level/Level_9/Pass/Star/Star_?", 0, 3)]
        public GameObject[] Obj_StarsNum10;
        /// <summary>
        /// Anchored positions for the 12 repeating pages, two per page and 24 in all. Entry page*2
        /// places the page's first animal and page*2+1 its second.
        /// </summary>
        private Vector3[] animalsPosition = {
            new Vector3(0, 750, 0),
            new Vector3(570, 400, 0),
            new Vector3(720, 420, 0),

            new Vector3(125, 1030, 0),
            new Vector3(0, 1010, 0), 
            new Vector3(120, 560, 0), 
            
            new Vector3(260, 750, 0),
            new Vector3(620, 400, 0),
            new Vector3(500, 1100, 0),
            
            new Vector3(150, 600, 0),
            new Vector3(460, 410, 0),
            new Vector3(640, 1020, 0),
            
            new Vector3(490, 890, 0),
            new Vector3(160, 720, 0),
            new Vector3(130, 1100, 0),
            
            new Vector3(610, 580, 0),
            new Vector3(260, 780, 0),
            new Vector3(610, 1015, 0),
            
            new Vector3(590, 950, 0),
            new Vector3(200, 735, 0),
            new Vector3(235, 1070, 0),
   
            new Vector3(570, 320, 0),
            new Vector3(200, 510, 0),
            new Vector3(560, 895, 0)
        };
        /// <summary>
        /// Euler angles paired entry for entry with animalsPosition. A y value of 180 turns the
        /// animal around its vertical axis.
        /// </summary>
        private Vector3[] animalsRotation = {
            new Vector3(0, 0, 0), 
            new Vector3(0, 0, 0),  
            new Vector3(0, 180, 0),  
            
            new Vector3(0, 180, 0),  
            new Vector3(0, 0, 0), 
            new Vector3(0, 180, 0),  
            
            new Vector3(0, 0, 0), 
            new Vector3(0, 0, 0), 
            new Vector3(0, 0, 0), 
            
            new Vector3(0,180,0), 
            new Vector3(0,0,0), 
            new Vector3(0,0,0), 
            
            new Vector3(0,0, 0), 
            new Vector3(0,0, 0), 
            new Vector3(0,180,0), 
            
            new Vector3(0,180,0), 
            new Vector3(0,180,0), 
            new Vector3(0,180,0), 
            
            new Vector3(0,0, 0), 
            new Vector3(0,0, 0), 
            new Vector3(0,180,0), 
            
            new Vector3(0,180,0), 
            new Vector3(0,180,0), 
            new Vector3(0,180,0), 
        };

        [AutoUIInject("Animals")]
        public Transform Animals;
        [AutoUIInject("Bg/Bg1")]
        public SpriteRenderer Bg1;
        [AutoUIInject("Bg/Bg2")]
        public SpriteRenderer Bg2;
        /// <summary>
        /// Page index from the last Refresh.
        /// </summary>
        public int dataIndex;
        public void Refresh(int _dataIndex)
        {
            dataIndex = _dataIndex;
            // Pages repeat every 12, and each group of three pages shares one pair of animal
            // prefabs. For example, dataIndex 19 gives page 7 and animalPair 2, which loads Animal5 and
            // Animal6 with entries 14 and 15.
            var page = dataIndex % 12;
            var animalPair = page / 3;
            // Earlier animals are destroyed before this page's two are loaded under the same
            // parent.
            for (var i = 0; i < Animals.childCount; i++)
            {
                Animals.GetChild(i).gameObject.Destroy();
            }

            // Each load callback applies the transform only when ok is true. A failed load leaves
            // no animal for that entry.
            RInstancePrefabLoader.Load($"Prefabs/Game3D/Animal{animalPair*2+1}.prefab", true, Animals,
                (ok, go) =>
                {
                    if (ok)
                    {
                        var animal = (GameObject) go;
                        animal.transform.localEulerAngles = animalsRotation[page*2];
                        animal.GetComponent<RectTransform>().anchoredPosition = animalsPosition[page*2];
                    }
                }, false);
            RInstancePrefabLoader.Load($"Prefabs/Game3D/Animal{animalPair*2+2}.prefab", true, Animals,
                (ok, go) =>
                {
                    if (ok)
                    {
                        var animal = (GameObject) go;
                        animal.transform.localEulerAngles = animalsRotation[page * 2+1];
                        animal.GetComponent<RectTransform>().anchoredPosition = animalsPosition[page * 2+1];
                    }
                }, false);
            // Labels count up from dataIndex*10+1. For example, page 2 shows 21 to 30.
            for (var i = 0; i < txt_levels.Length; i++)
            {
                txt_levels[i].text = ((_dataIndex * 10) + (i + 1)).ToString();
            }

            // Rounds current progress up to a multiple of 30, which is the last level shown. Level
            // 45 gives (44/30+1)*30 = 60, and Level 30 or Level 1 gives 30. Later levels are
            // hidden, so a page stays blank until progress reaches its block of 30.
            var Level = (Singleton<IdiomModel>.Instance.Level - 1) / 30;
            Level = (Level + 1) * 30;
            // Positions are set first because the current-level branch below reads localPosition.
            for (var i = 0; i < trans_levels.Length; i++)
            {
                var key = _dataIndex * 10 + (i + 1);
                var data = ManagerMediator.DataManager.GetTableData<TableTemplateCoordinate>(key);
                trans_levels[i].localPosition = new Vector3(data.itemX, data.itemY, 0);
            }

            for (var i = 0; i < img_levels.Length; i++)
            {

                //让没有通过的关卡不显示  一排10个关卡 当某个页面的全部关卡都还没解开的页面将隐藏
                if ((_dataIndex * 10) + (i + 1) <= Level)
                {
                    // Shown but not yet reached: locked art, no number and input disabled.
                    if ((_dataIndex * 10) + (i + 1) > Singleton<IdiomModel>.Instance.Level)
                    {
                        txt_levels[i].gameObject.SetActive(false);
                        img_levels[i].SetSprite(SpriteId.home17);
                        Button[i].enabled = false;
                        Button[i].GetComponent<EventTriggerListener>().enabled = false;
                        obj_Ring[i].SetActiveSilent(false);
                    }
                    else if ((_dataIndex * 10) + (i + 1) == Singleton<IdiomModel>.Instance.Level)
                    {
                        // The current level gets the ring and becomes the player anchor.
                        // LevelPosition stores the slot's offset from this page, and the indicator
                        // signal sends that offset shifted by (300, 900, 0).
                        txt_levels[i].gameObject.SetActive(true);
                        img_levels[i].SetSprite(SpriteId.home16);
                        Button[i].enabled = true;
                        Button[i].GetComponent<EventTriggerListener>().enabled = true;
                        obj_Ring[i].SetActiveSilent(true);
                        //当前关卡人物位置
                        Singleton<IdiomModel>.Instance.LevelPosition = trans_levels[i].localPosition - transform.localPosition;
                        //当前关卡人物指示位置
                        Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomInitPlayerSignal.Dispatch(trans_levels[i].localPosition - transform.localPosition+new Vector3(300,900,0));
                    }
                    else
                    {
                        // Passed levels get normal art and are clickable.
                        txt_levels[i].gameObject.SetActive(true); img_levels[i].SetSprite(SpriteId.home15);
                        Button[i].enabled = true;
                        Button[i].GetComponent<EventTriggerListener>().enabled = true;
                        obj_Ring[i].SetActiveSilent(false);
                    }

                    trans_levels[i].gameObject.SetActive(true);
                }
                else
                {
                    trans_levels[i].gameObject.SetActive(false);
                }
            }

            // Positions are set again from the same coordinate rows after the visibility pass.
            for (var i = 0; i < trans_levels.Length; i++)
            {
                var key = _dataIndex * 10 + (i + 1);
                var data = ManagerMediator.DataManager.GetTableData<TableTemplateCoordinate>(key);
                trans_levels[i].localPosition = new Vector3(data.itemX, data.itemY, 0);
            }

            for (var i = 0; i < Obj_Stars.Length; i++)
            {
                // Only levels strictly below current progress show stars. The current level and
                // all later ones hide the star row.
                if ((_dataIndex * 10) + (i + 1) >= Singleton<IdiomModel>.Instance.Level)
                {
                    Obj_Stars[i].SetActive(false);
                }
                else
                {
                    Obj_Stars[i].SetActive(true);
                    SetStarNum(i, (_dataIndex * 10) + (i + 1));
                }
            }


            // Handlers are reassigned on each Refresh, so each slot starts the level numbered for
            // the current page: slot k starts dataIndex*10+k+1.
            ClickStage[0].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 1));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 1));
            };
            ClickStage[1].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 2));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 2));
            };
            ClickStage[2].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 3));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 3));
            };
            ClickStage[3].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 4));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 4));
            };
            ClickStage[4].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 5));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 5));
            };
            ClickStage[5].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 6));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 6));
            };
            ClickStage[6].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 7));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 7));
            };
            ClickStage[7].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 8));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 8));
            };
            ClickStage[8].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 9));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 9));
            };
            ClickStage[9].OnClickDelegate = (go, data) =>
            {
                StartCoroutine(StartGameCoroutine(_dataIndex * 10 + 10));
                LogManager.LogError("click level num->" + (_dataIndex * 10 + 10));
            };
        }

        /// <summary>
        /// 通关后显示三颗星
        /// </summary>
        public void SetStarNum(int index, int level)
        {

            // The star count comes from the saved record, keyed by level number. That many of the
            // slot's first three stars are lit; for example, 2 lights Star_0 and Star_1 and hides
            // Star_2.
            var LevelStarDictionary = UnitySDKManager.Instance.GameRecord.Role.LevelStarDictionary;
            var tepmObj_Stars = new GameObject[] { };
            // Maps slots 0 to 9 to their star arrays. Any other index falls back to slot 0's
            // stars.
            switch (index)
            {
                case 0:
                    tepmObj_Stars = Obj_StarsNum1;
                    break;
                case 1:
                    tepmObj_Stars = Obj_StarsNum2;
                    break;
                case 2:
                    tepmObj_Stars = Obj_StarsNum3;
                    break;
                case 3:
                    tepmObj_Stars = Obj_StarsNum4;
                    break;
                case 4:
                    tepmObj_Stars = Obj_StarsNum5;
                    break;
                case 5:
                    tepmObj_Stars = Obj_StarsNum6;
                    break;
                case 6:
                    tepmObj_Stars = Obj_StarsNum7;
                    break;
                case 7:
                    tepmObj_Stars = Obj_StarsNum8;
                    break;
                case 8:
                    tepmObj_Stars = Obj_StarsNum9;
                    break;
                case 9:
                    tepmObj_Stars = Obj_StarsNum10;
                    break;
                default:
                    tepmObj_Stars = Obj_StarsNum1;
                    break;
            }
            for (var i = 0; i < 3; i++)
            {
                if (i < LevelStarDictionary[level])
                {
                    tepmObj_Stars[i].SetActive(true);
                }
                else
                {
                    tepmObj_Stars[i].SetActive(false);
                }
            }
        }

        public IEnumerator StartGameCoroutine(int level)
        {
            // localLevel is the slot on this page: level 27 gives 26 % 10 = 6. That button's world
            // position is sent with the energy-use signal.
            var localLevel = (level - 1) % 10;
            if (localLevel <= Singleton<IdiomModel>.Instance.Level)
            {
                Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomUseEnergySignal.Dispatch(trans_levels[localLevel].position);
                // When CheckEnergyLack returns true, StartGame runs at once, and its own check
                // then opens IdiomGetTiLi instead of a level. Otherwise, after a one-second wait,
                // a task queue plays the IdiomYunMove effect with sound and calls StartGame on a
                // later task. The callback given to Start destroys that effect.
                if (Singleton<IdiomModel>.Instance.CheckEnergyLack())
                {
                    StartGame(level);
                }
                else
                {
                    yield return new WaitForSeconds(1.0f);
                    ManagerMediator.TaskQueueManager.Create(this.ToString())
                        .AddTaskQueue(() =>
                        {
                            ManagerMediator.AudioManager.PlayAudio(AudioId.Direction);
                            ManagerMediator.UIDynamicEffectManager.Open(UIDynamicEffectName.IdiomYunMove, null)
                                .Play(viewGameObject => { }, null);
                        }, 1)
                        .AddTaskQueue(() =>
                        {
                            StartGame(level);
                        }, 1.6f)
                        .Start(() =>
                        {
                            ManagerMediator.UIDynamicEffectManager.Destroy(UIDynamicEffectName.IdiomYunMove);
                        });
                }

            }
        }

        /// <summary>
        /// Levels above current progress are refused silently, and when energy is lacking the
        /// IdiomGetTiLi view opens instead. Otherwise the main view is closed and progress is
        /// updated inside a delayed action.
        /// </summary>
        public void StartGame(int level)
        {
            if (level > Singleton<IdiomModel>.Instance.Level)
            {
                return;
            }
            if (Singleton<IdiomModel>.Instance.CheckEnergyLack())
            {
                Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam
                {
                    UIName = UIDefine.Name.IdiomGetTiLi
                });
                return;
            }
            Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIDefine.Name.IdiomMain);
            // The delay is 0 whether or not LastLevelIsPass is set.
            ManagerMediator.TaskQueueManager.DelayAction(
                () =>
                {
                    // The first-answer guide flag is set once and saved.
                    if (!UnitySDKManager.Instance.GameRecord.Role.BeginnerGuidFirstAnswer)
                    {
                        UnitySDKManager.Instance.GameRecord.Role.BeginnerGuidFirstAnswer = true;
                        Singleton<IdiomModel>.Instance.SaveData();
                    }
                    //点击的是当前玩到的那关
                    if (level == Singleton<IdiomModel>.Instance.Level)
                    {
                        // Playing the frontier level saves both Level and CurLevel. An earlier
                        // level sets only CurLevel and saves nothing, so stored progress is
                        // unchanged.
                        Singleton<IdiomModel>.Instance.Level = level;
                        Singleton<IdiomModel>.Instance.CurLevel = level;
                        Singleton<IdiomModel>.Instance.SaveData();
                    }
                    //当前关卡小于玩到的那关
                    else if (level < Singleton<IdiomModel>.Instance.Level)
                    {
                        Singleton<IdiomModel>.Instance.CurLevel = level;
                    }

                    var tmplv = level;
                    // Levels above 100 wrap before the LevelUpgrade event: 101 gives 2, 150 gives
                    // 51 and 200 gives 1. Levels of 100 and below pass unchanged.
                    if (tmplv > 100)
                    {
                        tmplv = tmplv % 100 + 1;
                    }

                    // CurrentLevel receives a callback that raises LevelUpgrade and then opens the
                    // fill-in-the-blank view.
                    Singleton<IdiomModel>.Instance.CurrentLevel(() =>
                    {
                        Singleton<EventRouterSingle>.Instance.Trigger(EventName.LevelUpgrade, new ArrayList() {tmplv});
                        Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam()
                        {
                            UIName = UIDefine.Name.IdiomFillInTheBlank
                        });
                    });
                }, Singleton<IdiomModel>.Instance.LastLevelIsPass ? 0 : 0);

            // Energy is taken when the level start is scheduled, outside the delayed action, and
            // the main view is then told to refresh.
            Singleton<IdiomModel>.Instance.AddEnergy(-6);

            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.IdiomMainUIRefreshSignal.Dispatch();
        }
    }
}
