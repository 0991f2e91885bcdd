/*
 * Base for UI panels that tracks a panel's canvas, open state and show parameters, and drives its
 * show and hide tweens, auto-close timer, cache entry and optional 3D actor preview. StartView,
 * marked PostConstruct, sorts child TweenGroups into buckets and runs InitAfterShow; each later
 * Show reruns that init, moves pop-ups onto a sorting layer above the UI beneath them and plays
 * show tweens. Hide stops ticks and input, tears down the actor, plays reverse tweens before
 * deactivating the canvas, and files the view in UIModel's cache with an expiry. Show and Hide
 * schedule under one group name, so each cancels the other's pending timer.
 */
using com.bribevex.Common;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.GuangBo;
using System;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using com.bribevex.SDK.Animation;
using UnityEngine.UI;
using System.Collections;
using System.Linq;

namespace com.bribevex.Context.UI
{
    public class UIView : UIViewBase, IAutoInjectUI
    {
        /// <summary>
        /// Serializable wrapper holding one bucket of TweenGroups; RefreshUIActorGroup fills one
        /// such bucket per UIActorGroupType index.
        /// </summary>
        [System.Serializable]
        public class UIActorGroupList
        {
            public List<TweenGroup> UIActorGroups = new List<TweenGroup>();

            public void Clear()
            {
                UIActorGroups.Clear();
            }
        }

        public readonly ClickSignal OnClickSignal = new ClickSignal();
        /// <summary>
        /// InitAfterShow rebinds this to UpdateView and Hide removes all listeners, so UpdateView
        /// receives ticks only while the panel is shown.
        /// </summary>
        public readonly TickSignal OnTickSignal = new TickSignal();
        
        public UILoadState UILoadState { get; set; }
        public UIConfig.UIData UIData { get; set; }
        public UIDefine.Name UIName { get; set; }
        public bool IsActive { get; set; }
        public SortingLayerType SortingLayerType { get; set; }
        
        public Transform Transform
        {
            get { return transform; }
        }

        private Canvas _canvas;
        public Canvas Canvas
        {
            get { return _canvas; }
            // Assigning a canvas also moves this view under it; the value must be non-null because
            // its transform is read.
            set
            {
                _canvas = value;
                transform.SetParentSilent(_canvas.transform);
            }
        }
        
        /// <summary>
        /// Both accessors go through a CanvasGroup on this object; Show sets it true and Hide
        /// false, so a hiding panel takes no input during its reverse tween.
        /// </summary>
        public bool IsBlocksRaycasts
        {
            get { return gameObject.TouchComponent<CanvasGroup>().blocksRaycasts; }
            set { gameObject.TouchComponent<CanvasGroup>().blocksRaycasts = value;  }
        }

        /// <summary>
        /// Write-only; switches CanvasGroup alpha between 1 and 0 without changing raycast blocking
        /// or the active state.
        /// </summary>
        public bool IsVisible
        {
            set { gameObject.TouchComponent<CanvasGroup>().alpha = value ? 1 : 0; }
        }

        private RInstancePrefabLoader _currencyTiaoLoader;

        private RectTransform _rectTransform;
        public RectTransform RectTransform
        {
            // Looked up once on first access and cached.
            get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
        }
        
        /// <summary>
        /// Rebuilt from the arguments on every Show and read through GetParam.
        /// </summary>
        public ShowParam ShowParams { get; private set; }
        public bool IsBackOpen { get; private set; }

        /// <summary>
        /// Every name reaches the default branch, so this returns true for any panel.
        /// </summary>
        public static bool CanBackOpenTo(UIDefine.Name uiName)
        {
            switch (uiName)
            {
                /*case UIDefine.Name.BloodLoveGiftPanel:
                case UIDefine.Name.Shop1Panel:
                case UIDefine.Name.NewbieGift2Panel:
                case UIDefine.Name.NewbieRoadActivityPanel:
                case UIDefine.Name.SportActivity30Panel:
                case UIDefine.Name.NewChargePanel:
                case UIDefine.Name.FestiveActivityPanel:
                    return false;*/
                default:
                    return true;
            }
        }

        public ShowParam StateKeepParam
        {
            // Fetched from UIModel by UIName on each read; the view does not store it.
            get { return Singleton<UIModel>.Instance.GetStateKeepParam(UIName); }
        }

        public IUIDynamicEffectController BeginnerGuideView { get; set; }

        protected IActorController ActorController;


        #region UI3D

        /// <summary>
        /// Subclasses that show a 3D actor override this to return their RawImage. The base returns
        /// null and logs an error when an actor exists that is not a SceneTankActorController. A
        /// null result makes InitUIActor and HideActor return early.
        /// </summary>
        protected virtual RawImage GetActorShow()
        {
            if (ActorController != null && !(ActorController is SceneTankActorController))
            {
                LogManager.LogError("需要重写RawImage GetActorShow()");
            }
            return null;
        }

        public virtual string GetLightPath()
        {
            return PathUtils.UI3DLightResourcePath;
        }

        public RenderTexture UI3DRenderTexture
        {
            get
            {
                // Null when UIModel has no actor camera for this panel name.
                Camera actorCamera = Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName);
                return null != actorCamera ? actorCamera.targetTexture : null;
            }
        }
        #endregion

        [NonSerialized]
        private UIShowTween[] _uiShowTweens;
        [NonSerialized]
        private UIHideTween[] _uiHideTweens;
        /// <summary>
        /// Indexed by (int)UIActorGroupType, with three slots created by RefreshUIActorGroup; a
        /// slot stays null until a group of that type is found.
        /// </summary>
        [NonSerialized]
        public List<UIActorGroupList> UIActorGroups;
        /// <summary>
        /// False until StartView runs. While false, Show skips InitAfterShow and leaves that first
        /// run to StartView.
        /// </summary>
        private bool _isViewStartedEver;

        protected virtual bool IsShowCurrencyItems
        {
            get { return true; }
        }

        [PostConstruct]
        public virtual void StartView()
        {
            // Buckets are filled before InitAfterShow, so subclass init can already play or time
            // groups.
            RefreshUIActorGroup();

            _isViewStartedEver = true;

            // Errors from the init hooks are logged and not rethrown, so the caller carries on.
            try
            {
                Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.UI);
                InitAfterShow();
                AfterInitAfterShow();
                Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "InitAfterShow:" + UIName);
            }
            catch (Exception e)
            {
            	LogManager.LogException(e);
            }
        }

        public void DestroyUI()
        {
            // Clears the extra cache time that each Show adds.
            UIData.ExtraCacheTime = 0;
            
            AbstractResourceLoader.Release(ref _currencyTiaoLoader);
            // The view's own resource loader is released through UILoadState, passed by reference
            // like the currency loader.
            AbstractResourceLoader.Release(ref UILoadState.UIResourceLoader);
            if (null != _canvas)
            {
                // The view is parented under this canvas, so destroying the canvas also destroys
                // the view.
                _canvas.gameObject.DestroyImmediate();
                _canvas = null;
            }
        }

        public void RecycleUIView()
        {
            // The scene-loading panel is never placed in the cache.
            if (UIDefine.Name.SceneLoading == UIName)
            {
                return;
            }

            // A name already in the cache is logged and rejected, since Dictionary.Add would throw
            // on the duplicate key.
            if (Singleton<UIModel>.Instance.CachedUIViewDict.ContainsKey(UIName))
            {
                LogManager.LogError("不能回收已经缓存的UI", UIName);
                return;
            }

            // Expiry equals current run time in seconds plus (int)CacheType plus ExtraCacheTime.
            // For example, a run time of 1000 after two shows (ExtraCacheTime 60) gives 1060 +
            // (int)CacheType.
            UIModel.CachedUIView cachedUIView = new UIModel.CachedUIView()
            {
                UILoadState = UILoadState,
                DestroyTimeInSeconds = (long)ManagerMediator.SystemTimeManager.GetCurrentRunTimeBySeconds() +
                                       (int)UIData.CacheType + UIData.ExtraCacheTime,
            };

            Singleton<UIModel>.Instance.CachedUIViewDict.Add(UIName, cachedUIView);

            //如果该UI是临时会被释放的就放到临时List
            if (UIConfig.CacheType.Temp == UIData.CacheType && !Singleton<UIModel>.Instance.NextCheckDestroyedCachedUIViews.Contains(UIName))
            {
                // Temp-cached names also go on UIModel's next-check list, added only once.
                Singleton<UIModel>.Instance.NextCheckDestroyedCachedUIViews.Add(UIName);
            }
        }

        /// <summary>
        /// Moves a pop-up onto the sorting layer just above the nearest lower active UI by swapping
        /// its canvas for a copy of UIModel's canvas for that layer. Layer names that fail to parse
        /// map to the enum's invalid value and are then left alone.
        /// </summary>
        private void RefreshSortingLayerType()
        {
            var sortingLayerType = Canvas.sortingLayerName.ToEnum(TypeUtils.GetEnumInvalid<SortingLayerType>());
            var newSortingLayerType = sortingLayerType;

            //小图层的只有是popup的ui才调整
            if (UIDefine.OpenType.PopUp != UIData.Type || newSortingLayerType < SortingLayerType.Default ||
                newSortingLayerType > SortingLayerType.ToolTips)
            {
                // Only pop-ups currently on a layer from Default through ToolTips are adjusted;
                // every other view keeps its canvas.
                return;
            }


            //调整canvas的sortingLayerType,需要调整为相邻上级UI的下一层
            if (Singleton<UIModel>.Instance.ActiveUIViews.Count > 1)
            {
                // Starts at Count-2, skipping the last active entry, and walks down to the first
                // entry whose canvas layer is in range and has a defined next value. For example,
                // a lower UI on Default gives this view the enum value one above Default.
                for (int i = Singleton<UIModel>.Instance.ActiveUIViews.Count - 2; i >= 0; i--)
                {
                    var uiLoadState = Singleton<UIModel>.Instance.ActiveUIViews[i];
                    if (uiLoadState == null || null == uiLoadState.UIView || null == uiLoadState.UIView.Canvas)
                    {
                        continue;
                    }

                    var lowerSortingLayerType = uiLoadState.UIView.Canvas.sortingLayerName.ToEnum(
                        TypeUtils.GetEnumInvalid<SortingLayerType>());
                    if (TypeUtils.IsEnumDefined(lowerSortingLayerType) &&
                        TypeUtils.IsEnumDefined((SortingLayerType) ((int) lowerSortingLayerType + 1)) &&
                        lowerSortingLayerType >= SortingLayerType.Default && lowerSortingLayerType <= SortingLayerType.ToolTips)
                    {
                        newSortingLayerType = (SortingLayerType) ((int) lowerSortingLayerType + 1);

                        break;
                    }
                }
            }
            else
            {
                // With one or no active UIs there is nothing to stack above.
                return;
            }

            if (newSortingLayerType == sortingLayerType)
            {
                // The layer is already correct, so only the sorting component is reset.
                gameObject.TouchComponent<AutoSetSortingLayerComponent>().AutoReset();
                
                return;
            }

            var uiCanvas = Singleton<UIModel>.Instance.GetCanvas(newSortingLayerType);
            if (null == uiCanvas)
            {
                LogManager.LogError("找不到UI对应的Canvas");
                return;
            }
            //先创建
            var instantiateCanvas = uiCanvas.gameObject.Instantiate(Canvas.transform.parent);
            // The copy is created under the old canvas's parent before anything is torn down, so a
            // failed copy leaves the view on its old canvas.
            if (null == instantiateCanvas)
            {
                LogManager.LogError(UIName, "无法得到Canvas:",
                    newSortingLayerType);
                return;
            }

            // Reparenting must happen before the old canvas is destroyed; otherwise the view would
            // be destroyed along with it.
            transform.SetParentSilent(instantiateCanvas.transform);
            Canvas.gameObject.Destroy();
            // The setter reparents once more onto the same canvas, which leaves the hierarchy
            // unchanged.
            Canvas = instantiateCanvas.GetComponent<Canvas>();

            gameObject.TouchComponent<AutoSetSortingLayerComponent>().AutoReset();
        }

        /// <summary>
        /// Opens the panel. Its sorting layer is fixed first because that may replace Canvas; then
        /// canvas and view are activated and input is enabled. isBackOpen is stored in IsBackOpen.
        /// </summary>
        public void Show(bool isPlayTween = true, object[] showParams = null, bool isBackOpen = false)
        {
            Singleton<LogManager>.Instance.StartWatch(LogManager.StopWatchType.UI);

            RefreshSortingLayerType();
            
            Canvas.gameObject.SetActiveSilent(true);

            gameObject.SetActiveSilent(true);

            IsBlocksRaycasts = true;

            IsActive = true;
            // A null showParams becomes an empty parameter list.
            ShowParams = new ShowParam(showParams);
            IsBackOpen = isBackOpen;

            //如果是比第一次ShowUI时，需要重新更改参数，则需要重新制定到StartUI..
            if (_isViewStartedEver)
            {
                // On a reopen the init runs again, so it sees the new ShowParams.
                try
                {
                    InitAfterShow();
                    Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "UIView InitAfterShow " + UIName);
                    AfterInitAfterShow();
                    Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "UIView AfterInitAfterShow:" + UIName);
                    // This branch only records a timing entry.
                    if (IsShowCurrencyItems)
                    {
                        Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "UIView ShowCurrencyItems " + UIName);
                    }
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                }
            }

            if (isPlayTween)
            {
                // Collected once, including inactive children, and reused on later shows.
                _uiShowTweens = _uiShowTweens ?? transform.GetComponentsInChildren<UIShowTween>(true);
                if (null != _uiShowTweens)
                {
                    foreach (var tween in _uiShowTweens)
                    {
                        // Clears any stop callback left on the tween before restarting it.
                        tween.OnStop = null;
                        tween.PerformActing();
                    }
                }
            }

            // Cancels a pending auto-close or hide completion from an earlier Show or Hide of this
            // panel, since both use this group name.
            ManagerMediator.TaskQueueManager.StopGroup(UIName + "DelayClose");
            // An AutoHideTime above zero schedules a close signal for this panel; zero or less
            // keeps it open.
            if (UIData.AutoHideTime > 0)
            {
                ManagerMediator.TaskQueueManager.DelayAction(() => { Singleton<UISignalManager>.Instance.CloseUISignal.Dispatch(UIName); },
                    UIData.AutoHideTime, UIName + "DelayClose");
            }

            InitUIActor();

            Singleton<LogManager>.Instance.PrintWatch(LogManager.StopWatchType.UI, "show" + UIName);
            // GuangBoModel plays only when IsNextVersion returns false.
            if (!ConfigManager.AppInfoConfig.IsNextVersion())
            {
                Singleton<GuangBoModel>.Instance.PlayGuangBo();
            }
            // Each open adds 30 to ExtraCacheTime, which RecycleUIView adds to the cache expiry;
            // three opens give 90 extra seconds until DestroyUI resets it.
            UIData.ExtraCacheTime = UIData.ExtraCacheTime + 30; //每次打开面板延时关闭
            // Clears UIModel's open start time and wait-for-server flag now that the panel is
            // shown.
            Singleton<UIModel>.Instance.OpenUIStartTime = -1;
            Singleton<UIModel>.Instance.IsShowWaitServerResponse = false;
        }

        /// <summary>
        /// StartView and Show call this parameterless overload, because C# prefers it over the
        /// overload whose only parameter is optional. It rebinds the tick signal to UpdateView and
        /// does nothing else.
        /// </summary>
        protected virtual void InitAfterShow()
        {
            OnTickSignal.RemoveAllListeners();
            OnTickSignal.AddListener(UpdateView);
        }

        /// <summary>
        /// Rebinds ticks in the same way. With isAllNotHave true, it also deactivates every active
        /// transform in this view, the view's own included, whose tag contains Red.
        /// </summary>
        protected virtual void InitAfterShow(bool isAllNotHave = false)
        {
            OnTickSignal.RemoveAllListeners();
            OnTickSignal.AddListener(UpdateView);

            if (isAllNotHave)
            {
                // Without includeInactive, children that are already inactive are not returned.
                Transform[] children = gameObject.GetComponentsInChildren<Transform>();
                for (int i = 0; i < children.Length; i++)
                {
                    if (children[i].tag.Contains("Red"))
                    {
                        children[i].gameObject.SetActive(false);
                    }
                }
            }
        }

        //UI打开之后执行
        protected virtual void AfterInitAfterShow()
        {
            
        }
        
        /// <summary>
        /// Called each tick with the elapsed seconds while the panel is shown; the base does
        /// nothing.
        /// </summary>
        protected virtual void UpdateView(float deltaTimeInSecond) { }

        /// <summary>
        /// Closes the panel. Input and tick updates stop at once and IsActive turns false
        /// immediately, while the canvas is deactivated and completeAction invoked only when the
        /// scheduled delay ends.
        /// </summary>
        public void Hide(bool isPlayTween = true, UnityAction completeAction = null)
        {
            OnTickSignal.RemoveAllListeners();
            OnHide();
            StopPerformUIActorGroup();
            IsBlocksRaycasts = false;

            // Collected once, including inactive children.
            _uiHideTweens = _uiHideTweens ?? transform.GetComponentsInChildren<UIHideTween>(true);

            ManagerMediator.TaskQueueManager.StopGroup(UIName + "DelayClose");
            // The delay is the first hide tween's TotalTime, clamped at zero, when tweens play,
            // and 0 otherwise. For example, hide tweens of 0.3 s and 0.5 s give 0.3 s before the
            // canvas is turned off.
            ManagerMediator.TaskQueueManager.DelayAction(() =>
            {
                if (isPlayTween && null != _uiHideTweens && _uiHideTweens.Length > 0)
                {
                    for (var i = 0; i < _uiHideTweens.Length; i++)
                    {
                        _uiHideTweens[i].PerformReverseActing();
                    }
                }
            }, () =>
            {
                Canvas.gameObject.SetActiveSilent(false);
                if (completeAction != null)
                {
                    completeAction();
                }

                IsActive = false;
            }, isPlayTween && null != _uiHideTweens && _uiHideTweens.Length > 0 ? Math.Max(0, _uiHideTweens[0].TotalTime) : 0f , UIName + "DelayClose");
            IsActive = false;
            
            // Recycling happens right away, before the delayed canvas deactivation.
            RecycleUIView();
        }

        /// <summary>
        /// Tears down the 3D actor and removes its camera, even when HideActor returned early for
        /// lack of a RawImage. It also destroys the beginner guide effect if that effect is still
        /// active, and clears the reference either way.
        /// </summary>
        protected virtual void OnHide()
        {
            HideActor();
            Singleton<UIModel>.Instance.RemoveUI3DActorCamera(UIName);
            if (BeginnerGuideView != null && BeginnerGuideView.Active)
            {
                ManagerMediator.UIDynamicEffectManager.Destroy(BeginnerGuideView);
            }

            BeginnerGuideView = null;
        }

        /// <summary>
        /// With a group given, the buckets are cleared and only that group is kept, in the bucket of
        /// its type. With no group, all child TweenGroups are sorted into buckets by type.
        /// </summary>
        public void RefreshUIActorGroup(TweenGroup newGroup = null)
        {
            // Three slots, for bucket indices 0 to 2, are created on first use; they stay null
            // until a group needs them.
            if (null == UIActorGroups)
            {
                UIActorGroups = new List<UIActorGroupList>();
                for (int i = 0; i < 3; ++i)
                {
                    UIActorGroups.Add(null);
                }
            }

            foreach (var groupList in UIActorGroups)
            {
                if (null != groupList)
                {
                    groupList.Clear();
                }
            }

            // Every bucket was cleared above, so afterwards this group is the only one held.
            if (null != newGroup)
            {
                // A type outside 0..Count-1 is logged and the group is dropped, leaving all
                // buckets empty.
                if (newGroup.UiActorGroupType < 0 || (int) newGroup.UiActorGroupType >= UIActorGroups.Count)
                {
                    LogManager.LogError("The ui dynamic effect type is ", newGroup.UiActorGroupType,
                        ", gameObject is ", newGroup.name);
                    return;
                }

                if (null == UIActorGroups[(int) newGroup.UiActorGroupType])
                {
                    UIActorGroups[(int) newGroup.UiActorGroupType] = new UIActorGroupList();
                }

                UIActorGroups[(int) newGroup.UiActorGroupType].UIActorGroups.Add(newGroup);
            }
            else
            {
                foreach (var groupList in UIActorGroups)
                {
                    if (null != groupList)
                    {
                        groupList.Clear();
                    }
                }

                // Includes inactive children, so groups under hidden objects are bucketed too.
                var childGroups = GetComponentsInChildren<TweenGroup>(true);
                if (childGroups == null)
                {
                    return;
                }
                
                foreach (var tweenGroup in childGroups)
                {
                    if (null == tweenGroup)
                    {
                        continue;
                    }

                    // Out-of-range types are logged and skipped, and the remaining groups are
                    // still sorted.
                    if (tweenGroup.UiActorGroupType < 0 || (int) tweenGroup.UiActorGroupType >= UIActorGroups.Count)
                    {
                        LogManager.LogError("The ui dynamic effect type is ", tweenGroup.UiActorGroupType,
                            ", gameObject is ", tweenGroup.name);
                        continue;
                    }

                    if (null == UIActorGroups[(int) tweenGroup.UiActorGroupType])
                    {
                        UIActorGroups[(int) tweenGroup.UiActorGroupType] = new UIActorGroupList();
                    }

                    UIActorGroups[(int) tweenGroup.UiActorGroupType].UIActorGroups.Add(tweenGroup);
                }
            }
        }

        /// <summary>
        /// Plays every enabled group in one bucket, forward or reversed; an invalid type or an
        /// empty slot does nothing.
        /// </summary>
        public void PerformUIActorGroup(UIActorGroupType uiActorGroupType = UIActorGroupType.Default, bool isReverse = false)
        {
            if (null == UIActorGroups || uiActorGroupType < 0 
            || (int) uiActorGroupType >= UIActorGroups.Count ||
                null == UIActorGroups[(int) uiActorGroupType] || null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                return;
            }
            
            foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                if (null != tweenGroup && tweenGroup.enabled)
                {
                    tweenGroup.Play(isReverse);
                }
            }
        }

        /// <summary>
        /// Stops the enabled groups in one bucket; Hide calls this for the default bucket only.
        /// </summary>
        public void StopPerformUIActorGroup(UIActorGroupType uiActorGroupType = UIActorGroupType.Default)
        {
            if (null == UIActorGroups || uiActorGroupType < 0 
                                      || (int) uiActorGroupType >= UIActorGroups.Count ||
                                      null == UIActorGroups[(int) uiActorGroupType] ||
                                      null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                return;
            }
            
            foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                if (null != tweenGroup && tweenGroup.enabled)
                {
                    tweenGroup.StopPlay();
                }
            }
        }

        /// <summary>
        /// Returns the longest TimeInSeconds in the bucket, disabled groups included. For example,
        /// 0.2 and 0.5 give 0.5, and an invalid or empty bucket gives 0.
        /// </summary>
        public float GetUIActorGroupTime(UIActorGroupType uiActorGroupType = UIActorGroupType.Default)
        {
            if (null == UIActorGroups || uiActorGroupType < 0 
                                      || (int) uiActorGroupType >= UIActorGroups.Count ||
                                      null == UIActorGroups[(int) uiActorGroupType] ||
                                      null == UIActorGroups[(int) uiActorGroupType].UIActorGroups)
            {
                return 0;
            }

            {
                var retVal = 0f;
                foreach (var tweenGroup in UIActorGroups[(int) uiActorGroupType].UIActorGroups)
                {
                    if (null != tweenGroup)
                    {
                        retVal = Math.Max(retVal, tweenGroup.TimeInSeconds);
                    }
                }

                return retVal;
            }
        }

        public void OnClick(GameObject go, PointerEventData eventData)
        {
            // Dispatches the clicked object's EventTriggerListener, which Unity's GetComponent
            // returns as null when absent.
            OnClickSignal.Dispatch(go.GetComponent<EventTriggerListener>());
        }

        protected virtual bool NeedShowCurrencyTiaoInUIView()
        {
            return true;
        }
        
            #region 模型相关
            
            /// <summary>
            /// Points the actor RawImage at the actor camera's render texture. Show calls this
            /// every time, and it does nothing when the panel has no RawImage.
            /// </summary>
            public void InitUIActor()
            {
                var actorShow = GetActorShow();
                if (null == actorShow)
                {
                    return;
                }

                actorShow.gameObject.SetActiveSilent(true);
                actorShow.texture = UI3DRenderTexture;
            }

            public void HideActor()
            {
                // The actor is destroyed immediately and the field cleared, so a later
                // ShowUI3DActorAsync starts from nothing.
                if (ActorController != null)
                {
                    ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                    ActorController = null;
                }

                var actorShow = GetActorShow();
                if (null == actorShow)
                {
                    return;
                }

                actorShow.texture = null;
                actorShow.gameObject.SetActiveSilent(false);
                // Reached only when a RawImage exists.
                Singleton<UIModel>.Instance.RemoveUI3DActorCamera(UIName);
            }

            /// <summary>
            /// Coroutine that replaces any current actor with model modelId at the given transform.
            /// It waits for the actor's high-priority asynchronous instantiation from the UI model
            /// pool, then assigns the render texture and activates the RawImage.
            /// </summary>
            public IEnumerator ShowUI3DActorAsync(Transform transformData, int modelId)
            {
                if (ActorController != null)
                {
                    ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                    ActorController = null;
                }

                var actorShow = GetActorShow();
                if (null == actorShow)
                {
                    LogManager.LogError("没有找到RawImage");
                    // Without a RawImage no actor is created, so ActorController stays null.
                    yield break;
                }
                ActorController = ManagerMediator.ActorObjectManager.CreateUI3DActor(modelId,
                    Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName),
                    new TransformHelper.TransformData(transformData));
                yield return
                    ActorController.InstantiateAsync(true, ManagerMediator.UIModelPreloadedPrefabPoolManager,
                        PrefabPoolManager.PrefabPriority.High);

                actorShow.texture = UI3DRenderTexture;
            
                actorShow.gameObject.SetActiveSilent(true);
            }

        
            /// <summary>
            /// Same flow as the model-id overload, but the actor is created from a prefab resource
            /// path.
            /// </summary>
            public IEnumerator ShowUI3DActorAsync(Transform transformData, string prefabResourcePath)
            {
                if (ActorController != null)
                {
                    ManagerMediator.ActorObjectManager.DestroyObjectImmediately(ActorController);
                    ActorController = null;
                }

                var actorShow = GetActorShow();
                if (null == actorShow)
                {
                    LogManager.LogError("没有找到RawImage");
                    yield break;
                }
                ActorController = ManagerMediator.ActorObjectManager.CreateUI3DActor(prefabResourcePath,
                    Singleton<UIModel>.Instance.GetUI3DActorCamera(UIName),
                    new TransformHelper.TransformData(transformData));
            
                yield return
                    ActorController.InstantiateAsync(true, ManagerMediator.UIModelPreloadedPrefabPoolManager,
                        PrefabPoolManager.PrefabPriority.High);

                actorShow.texture = UI3DRenderTexture;
                actorShow.gameObject.SetActiveSilent(true);
            }
            #endregion
            
            
            /// <summary>
            /// Index-addressed wrapper over the arguments passed to Show. The array is copied into
            /// a list, so later changes to the caller's array do not reach it.
            /// </summary>
            public class ShowParam
        {
            private readonly List<object> _params;

            public ShowParam(object[] param)
            {
                if (null == param)
                {
                    _params = new List<object>();
                    return;
                }
                _params = param.ToList();
            }

            public bool IsTargetType<T>(int index)
            {
                // Expects an index inside the list; a null entry never counts as the target type.
                return _params[index] is T;
            }

            public T GetParam<T>(int index, T defaultValue = default)
            {
                // Out-of-range indices return defaultValue, but an entry of another type makes the
                // cast throw instead of falling back.
                if (index >= 0 && index < _params.Count)
                {
                    return (T) _params[index];
                }
                return defaultValue;
            }

            public void SetParam<T>(int index, T value)
            {
                // Negative indices are ignored.
                if (index < 0)
                {
                    return;
                }
                if (index < _params.Count)
                {
                    _params[index] = value;
                }
                else
                {
                    // Past the end, the list is resized to index+1 through Resize with a factory
                    // yielding value; two entries and index 4 give a list of five.
                    _params.Resize(index + 1, () => value);
                }
            }
        }
    }
}
