/*
 * Runs the tap-driven board scene. It listens on the event router for stage start, skill, guide
 * and win events, loads shared prefabs and textures into Utils, and turns each mouse press into a
 * turn on the GameData singleton. A turn calls OnOperationStart and the element's OnTap, then
 * clears canTap. Update closes the turn with OnOperationEnd once polling finds no skill colliders,
 * no God or Flash moment and no non-normal elements. Game state lives in GameData, and
 * ChangeGameState keeps GameOver in place unless forced. Skills, god skills and the win sequence
 * all feed the shared delayTriggerElements set, which their coroutines trigger, clear and follow
 * with a Game3D_ReBuild_Data event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using com.bribevex.SDK.Http;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK;
using Spine.Unity;
using com.bribevex.Context.Event;
using DG.Tweening;
using com.bribevex.Context.UI;
using Wintellect.PowerCollections;
using com.bribevex.ChannelSDK;
namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Shared with GameData. CanTap refuses input in GameOver, GodMoment and FlashMoment, and the
    /// idle hint in Update runs only in Normal.
    /// </summary>
    public enum GameStates
    {
        GameOver,
        Normal,
        GodMoment,
        FlashMoment,
    }
    public class GameController : SingletonMonoBehaviour<GameController>
    {
        public Transform root;
        public Transform BricksLayer;
        public Transform BubblesLayer;
        public Transform FramesLayer;
        public Transform EffectsLayer;
        public TableTemplateStage stageInfo;
        public TableTemplateGuide GuideInfo = null;
        /// <summary>
        /// Set together with GodSkill by GodSkillStateHandler. While it is true, the next board tap
        /// fires GodSkill instead of a normal tap.
        /// </summary>
        private bool GodSkillArmed = false;
        /// <summary>
        /// Colour of the element that started the current turn, or ElementColor.Basic when that
        /// element is explode-able; written in Update.
        /// </summary>
        public ElementColor tapElementColor;
        /// <summary>
        /// Elements queued for delayed triggering. DelayElementAdd and GameWin fill it, and
        /// DelayElementTrigger, DelayElementTriggerGod and GameWin empty it after acting on it.
        /// </summary>
        public Set<Element> delayTriggerElements = new Set<Element> { };
        private SkillEffect DelayElementSkill = SkillEffect.None;
        private GodSkillEffect GodSkill = GodSkillEffect.None;
        public float strength = 2f;
        public Vector3 up = new Vector3(0, 1, 0);
        /// <summary>
        /// Seconds since the last mouse press. It counts only while Update gets past its early
        /// returns, and reaching 5 shows a random brick group.
        /// </summary>
        float TimeSinceLastTap = 0;
        /// <summary>
        /// Set by TargetWaitHandler to freeze Update; only NewGameHandler clears it.
        /// </summary>
        private bool isTargetClearWait;
        /// <summary>
        /// False from a tap or a god skill until the polling in Update finds CanTap true.
        /// NewGameHandler sets it true for a new stage.
        /// </summary>
        private bool canTap;
        /// <summary>
        /// Unity runs an IEnumerator Start as a coroutine. Listeners are registered before any
        /// asset loads, and each load callback assigns its Utils field only when ok is true, so a
        /// failed load leaves the earlier value in place.
        /// </summary>
        IEnumerator Start()
        {
            //EventName注册
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_Start, NewGameHandler);
            // The four god-skill events share GodSkillTrigger, which reads a brick id and a
            // GodSkillEffect from the argument list. Reorder has its own handler because it
            // targets no brick.
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_SkillLastStep, GodSkillTrigger);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_SkillHammer, GodSkillTrigger);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_SkillCar, GodSkillTrigger);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_SkillUFO, GodSkillTrigger);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_SkillReorder, ReorderHandler);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_GuideCheckOver, CheckGuideOver);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_GuideElementUpdate, CheckGuideElmentUpdate);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_Quit_Game, QuitGameHandler);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_WIN_DIRECT, WinDirectHandler);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_GodSkillState, GodSkillStateHandler);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_TargetClear, TargetClearHandler);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_TargetClearButNeedWait, TargetWaitHandler);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_ReplaceBrickWithItem, ReplaceBrickWithItemHandler);
            Singleton<EventRouterSingle>.Instance.Listen(EventName.Game3D_ReBuild_Data, RebuildDataHandler);

            //加载资源
            RAssetFileLoader<GameObject>.Load("Prefabs/Game3D/Frame", (ok, go) =>
            {
                if (ok)
                {
                    Utils.Frame = go as GameObject;
                }
            }, false, LoaderMode.Sync);

            RAssetFileLoader<GameObject>.Load("Prefabs/Game3D/Element", (ok, go) =>
            {
                if (ok)
                {
                    Utils.PrototypeElement = go as GameObject;
                }
            }, false, LoaderMode.Sync);

            RAssetFileLoader<GameObject>.Load("Prefabs/Game3D/PoolTableBall", (ok, go) =>
            {
                if (ok)
                {
                    Utils.PoolTableBall = go as GameObject;
                }
            }, false, LoaderMode.Sync);

            RAssetFileLoader<GameObject>.Load("Prefabs/Game3D/Fish", (ok, go) =>
            {
                if (ok)
                {
                    Utils.Fish = go as GameObject;
                }
            }, false, LoaderMode.Sync);

            RAssetFileLoader<GameObject>.Load("Prefabs/Game3D/Lock", (ok, go) =>
            {
                if (ok)
                {
                    Utils.Lock = go as GameObject;
                }
            }, false, LoaderMode.Sync);
            RAssetFileLoader<GameObject>.Load("Prefabs/Game3D/ColorCrayon", (ok, go) =>
            {
                if (ok)
                {
                    Utils.ColorCrayon = go as GameObject;
                }
            }, false, LoaderMode.Sync);
            // Skill prefabs 0 to 9 fill Utils.SkillGo, which SkillTrigger indexes by skill number.
            for (int i = 0; i < 10; i++)
            {
                // A copy per iteration is needed because the for-loop variable is a single shared
                // variable, and a callback run later would otherwise see its last value.
                int temp = i;
                RAssetFileLoader<GameObject>.Load($"Prefabs/Game3D/Skill{temp}", (ok, go) =>
                {
                    if (ok)
                    {
                        Utils.SkillGo[temp] = go as GameObject;
                    }
                }, false, LoaderMode.Sync);
            }
            // Five god-skill prefabs fill Utils.GodSkillGo, which GodSkillTrigger indexes by the
            // GodSkillEffect value.
            for (int i = 0; i < 5; i++)
            {
                int temp = i;
                RAssetFileLoader<GameObject>.Load($"Prefabs/Game3D/GodSkill{temp}", (ok, go) =>
                {
                    if (ok)
                    {
                        Utils.GodSkillGo[temp] = go as GameObject;
                    }
                }, false, LoaderMode.Sync);
            }
            // The six frame textures go through the texture loader without a LoaderMode argument
            // and are cast to Texture2D.
            for (int i = 0; i < 6; i++)
            {
                int temp = i; // 捕获当前循环变量
                RSimpleResourceLoader<RTextureLoader, Texture>.Load($"Texture/Frame/BGFrame{temp}", (ok, texture) =>
                {
                    if (ok)
                    {
                        Utils.BGFrame[temp] = texture as Texture2D;
                    }
                }, false);
            }
            RAssetFileLoader<GameObject>.Load("Prefabs/Game3D/DestroyFade", (ok, go) =>
             {
                 if (ok)
                 {
                     Utils.DestroyFade = go as GameObject;
                 }
             }, false, LoaderMode.Sync);
            // The mask stays hidden until NewGameHandler starts a stage that matches the current
            // guide.
            transform.Find("Mask").gameObject.SetActive(false);
          
            yield return null;
        }
        /// <summary>
        /// Passing true empties the scene layers without forcing GameState to GameOver, so the
        /// restored board can still be played.
        /// </summary>
        void ResetFromLast(ArrayList arrayList)
        {
            ClearOldData(true);
            //根据GameData中存储的上一次数据进行初始化
            Singleton<GameData>.Instance.ResetFromLast();
        }
        /// <summary>
        /// Reorders the bricks in GameData and returns to Normal unless the game is over. The
        /// argument list is never read, so Update passes a dummy one.
        /// </summary>
        void ReorderHandler(ArrayList arrayList)
        {
            ManagerMediator.AudioManager.PlayAudio(AudioId.GodReorder);
            Singleton<GameData>.Instance.ReOrderBricks();
            ChangeGameState(GameStates.Normal, false);
        }
        /// <summary>
        /// Each frame handles at most one press, the five-second idle hint and, on every tenth
        /// frame, the end-of-turn check. All three are skipped once GameState is GameOver or a
        /// cleared target is waiting.
        /// </summary>
        void Update()
        {
            // 游戏结束，无法触发
            if (Singleton<GameData>.Instance.GameState == GameStates.GameOver)
            {
                return;
            }
            // 标志胜利，等待动画播放
            if (isTargetClearWait)
            {
                return;
            }
            TimeSinceLastTap += Time.deltaTime;
            if (Input.GetMouseButtonDown(0))
            {
                // The idle timer restarts on any press, including one that lands on UI and goes no
                // further.
                TimeSinceLastTap = 0;
                if (ClickOnUI())
                {
                    Debug.Log("点到了UI上面");
                    return;
                }
                Debug.LogFormat("当前游戏状态:" + Singleton<GameData>.Instance.GameState);
                // A press is ignored while a turn or god skill is still open, and also when no
                // steps are left.
                if (canTap && Singleton<GameData>.Instance.GameState != GameStates.GameOver)
                {
                    if (IdiomModel.Instance.StepLeft <= 0)
                    {
                        return;
                    }
                    // A ray with zero direction tests only the point under the pointer, and only
                    // colliders on the Default layer count.
                    RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Default"));
                    if (hit2D)
                    {
                        Element element = hit2D.transform.GetComponent<Element>();
                        // 引导状态
                        if (GuideInfo != null)
                        {
                            // During a guide, a tap on an element not marked guideElement is
                            // dropped. A hit without an Element component passes on to the checks
                            // below.
                            if (element != null)
                            {
                                if (!element.guideElement)
                                {
                                    Debug.Log("引导");
                                    return;
                                }
                            }
                        }
                        // The hammer accepts only the obstacle types listed in CheckObstacle, not
                        // explode-able elements. Any other target ends the armed god skill.
                        if (GodSkill == GodSkillEffect.GodHammer && !CheckObstacle(element))
                        {
                            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_GodSkillEnd);
                            return;
                        }
                        // This runs for every tap, armed or not. A collider without an Element
                        // also stops here, because each `is` test in CheckObstacle is false for
                        // null, so element is non-null below.
                        if (!CheckObstacle(element, true))
                        {
                            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_GodSkillEnd);
                            return;
                        }
                        // The last-step skill is refused when GameData reports no earlier state to
                        // restore.
                        if (GodSkill == GodSkillEffect.GodLastStep && !Singleton<GameData>.Instance.CheckResetFromLast())
                        {
                            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_GodSkillEnd);
                            return;
                        }
                        if (GodSkillArmed)
                        {
                            // Entering GodMoment keeps CanTap false. The turn closes only after
                            // something sets Normal again, as ReorderHandler and
                            // DelayElementTriggerGod do.
                            ChangeGameState(GameStates.GodMoment);
                            switch (GodSkill)
                            {
                                // 以方块为目标的神仙技能
                                case GodSkillEffect.GodHammer:
                                case GodSkillEffect.GodTruck:
                                case GodSkillEffect.GodUFO:
                                case GodSkillEffect.GodLastStep:
                                    ArrayList skillArgs = new ArrayList();
                                    // The list matches what the skill events deliver: target id
                                    // first, GodSkillEffect second.
                                    skillArgs.Add(element.Id);
                                    skillArgs.Add(GodSkill);
                                    GodSkillTrigger(skillArgs);
                                    break;
                                case GodSkillEffect.GodReorder:
                                    // 重新排列方块直接播放
                                    ArrayList arrayList = new ArrayList();
                                    // The -1 is only a placeholder, since ReorderHandler ignores
                                    // its argument.
                                    arrayList.Add(-1);
                                    ReorderHandler(arrayList);
                                    break;
                            }
                            // Raised after the skill is launched, whichever branch ran.
                            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_GodSkillTrigger);
                        }
                        else
                        {
                            // An element that cannot be eliminated only shakes, and no turn
                            // starts.
                            if (element.CanEliminate())
                            {
                                if (element is ITapAble tap)
                                {
                                    // The guide step advances only when the element's first
                                    // SpriteRenderer has sorting order 3. CheckGuideStep then gets
                                    // 5 for a Sphere, 0.2 for a Brick and 1.5 for anything else.
                                    if (element.GetComponentInChildren<SpriteRenderer>().sortingOrder == 3)
                                    {
                                        if (element is Sphere)
                                        {
                                            IdiomModel.Instance.GuideStep++;
                                            IdiomModel.Instance.CheckGuideStep(5f);
                                        }
                                        else if (element is Brick)
                                        {
                                            IdiomModel.Instance.GuideStep++;
                                            IdiomModel.Instance.CheckGuideStep(0.2f);
                                        }
                                        else
                                        {
                                            IdiomModel.Instance.GuideStep++;
                                            IdiomModel.Instance.CheckGuideStep(1.5f);
                                        }
                                    }
                                    Debug.LogFormat($"开始新的回合:>>>>>>>>>");
                                    // Paired with OnOperationEnd in the polling below. canTap is
                                    // cleared right after OnTap, so no second turn can start
                                    // before that end is reached.
                                    Singleton<GameData>.Instance.OnOperationStart();
                                    if (element is ExplodeAbleElement)
                                    {
                                        tapElementColor = ElementColor.Basic;
                                    }
                                    else
                                    {
                                        tapElementColor = hit2D.transform.GetComponent<Element>().Color;
                                    }
                                    tap.OnTap();
                                    canTap = false;
                                }
                            }
                            else
                            {
                                element.PlayShakeEffect();
                            }
                        }
                    }
                    else
                    {
                        // A press that hits no collider raises Game3D_GodSkillEnd, whether a god
                        // skill is armed or not.
                        Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_GodSkillEnd);
                    }
                }
            }
            // After 5 seconds without a press, in Normal state and with no turn open, GameData
            // shows a random brick group and the timer restarts. The hint therefore repeats every
            // 5 seconds.
            if (TimeSinceLastTap >= 5f)
            {
                if (Singleton<GameData>.Instance.GameState == GameStates.Normal)
                {
                    if (canTap)
                    {
                        Singleton<GameData>.Instance.RandomBrickGroup();
                        TimeSinceLastTap = 0;
                    }
                }
            }
            // 若操作消耗完成且此前已进入不可操作状态，操作时间结束
            if (Time.frameCount % 10 == 0 && !canTap)
            {
                // Checked on every tenth frame, only while a turn is open; at 60 frames per second
                // that is six checks a second. When CanTap passes, input reopens and the turn
                // closes with OnOperationEnd.
                if (CanTap())
                {
                    canTap = true;
                    Singleton<GameData>.Instance.OnOperationEnd();
                    Debug.LogFormat($"回合结束:>>>>>>>>>");
                }
            }
        }
        /// <summary>
        /// A turn is over when no SkillCollider or GodSkillCollider remains under this object,
        /// GameState is not FlashMoment, GodMoment or GameOver, and GameData has no non-normal
        /// element.
        /// </summary>
        bool CanTap()
        {
            if (GetComponentInChildren<SkillCollider>() != null)
            {
                return false;
            }
            if (GetComponentInChildren<GodSkillCollider>() != null)
            {
                return false;
            }
            if (GetGameState() == GameStates.FlashMoment || GetGameState() == GameStates.GodMoment
                || GetGameState() == GameStates.GameOver)
            {
                return false;
            }
            if (Singleton<GameData>.Instance.HaveNoneNormalElement())
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Looser than CanTap: it ignores GodSkillCollider and accepts GameOver. GameWin needs this
        /// because it forces GameOver before waiting on this check.
        /// </summary>
        public bool CanGameOver()
        {
            if (GetComponentInChildren<SkillCollider>() != null)
            {
                return false;
            }
            if (GetGameState() == GameStates.FlashMoment || GetGameState() == GameStates.GodMoment)
            {
                return false;
            }
            if (Singleton<GameData>.Instance.HaveNoneNormalElement())
            {
                return false;
            }
            return true;
        }
        bool ClickOnUI()
        {
            // A mouse click has no touch to read; the mouse pointer is asked instead.
            return Input.touchCount > 0 ? EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) : EventSystem.current.IsPointerOverGameObject();
        }

        /// <summary>
        /// 用于屏幕自适应
        /// </summary>
        void ScreenReslution()
        {
            // Sizes the portrait view against a 16:9 base; at exactly 16:9 the orthographic size
            // is 6.
            if (Camera.main != null)
            {
                float orthographicSizeMultiplier = 3.6f;
                // For a screen of height 2340 and width 1080 the ratio is 2.1667, so the size is
                // (2.1667 - 1.7778) * 3.6 + 6 ≈ 7.4.
                Camera.main.orthographicSize = ((float)Screen.height / (float)Screen.width - 1.7777778f) * orthographicSizeMultiplier + 6f;
                // Mask and background scale with the aspect ratio against 16:9. At 16:9 aspectScale is 1;
                // at 2340x1080 it is 2.1667 / 1.7778 ≈ 1.22.
                float aspectScale = 1f * ((float)Screen.height / (float)Screen.width) / 1.77777778f;
                transform.Find("Mask").gameObject.transform.localScale = new Vector3(aspectScale, aspectScale, aspectScale);
                transform.Find("Bg").gameObject.transform.localScale = new Vector3(aspectScale, aspectScale, aspectScale);
            }
        }

        /// <summary>
        /// Empties the four layers. Without Reset it also sets GameState to GameOver, which stops
        /// Update until a new stage starts.
        /// </summary>
        void ClearOldData(bool Reset = false)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same during
            // each loop and indexing by i reaches every child.
            for (int i = 0; i < BricksLayer.childCount; i++)
            {
                Destroy(BricksLayer.GetChild(i).gameObject);
            }
            for (int i = 0; i < BubblesLayer.childCount; i++)
            {
                Destroy(BubblesLayer.GetChild(i).gameObject);
            }
            for (int i = 0; i < FramesLayer.childCount; i++)
            {
                Destroy(FramesLayer.GetChild(i).gameObject);
            }
            for (int i = 0; i < EffectsLayer.childCount; i++)
            {
                Destroy(EffectsLayer.GetChild(i).gameObject);
            }
            if (!Reset)
            {
                Singleton<GameData>.Instance.GameState = GameStates.GameOver;
            }
        }
        /// <summary>
        /// Random.Range on integers excludes the upper bound, so one of skins 1 to 10 is loaded. It
        /// becomes the Bg sprite only when the load succeeds.
        /// </summary>
        private void SetBg()
        {
            int random = Random.Range(1, 11);

            RSimpleResourceLoader<RTexture2DLoader, Texture2D>.Load($"Texture/Skin/{random}", (ok, obj) =>
            {
                if (ok)
                {
                    // The sprite takes a 720x1280 rect from the texture's bottom-left corner, with
                    // its pivot at the centre.
                    Sprite sprite = Sprite.Create(obj, new Rect(0, 0, 720, 1280), new Vector2(0.5f, 0.5f));
                    transform.Find("Bg").transform.GetComponent<SpriteRenderer>().sprite = sprite;
                }
            });
        }
        /// <summary>
        /// Starts a stage whose id is arrayList[0]. The old board is cleared first, so GameState
        /// stays GameOver until GameData.Reset runs. An unknown id throws ArgumentException with
        /// the board already empty.
        /// </summary>
        public void NewGameHandler(ArrayList arrayList)
        {
            ClearOldData();
            ScreenReslution();
            SetBg();
            int stageID = (int)arrayList[0];
            stageInfo = ManagerMediator.DataManager.GetTableData<TableTemplateStage>(stageID);
            if (stageInfo == null)
            {
                throw new System.ArgumentException();
            }
            IdiomModel.Instance.GuideStep = 0;
            GuideInfo = IdiomModel.Instance.GetGuideInfo();
            // A guide is kept only for the stage it names. For that stage the mask is shown and
            // taps are limited to guide elements.
            if (GuideInfo != null)
            {
                if (GuideInfo.MapID == stageID)
                {
                    transform.Find("Mask").gameObject.SetActive(true);
                }
                else
                {
                    GuideInfo = null;
                }
            }
            // GameData builds the board from stageInfo and receives this controller; input opens
            // only afterwards.
            Singleton<GameData>.Instance.Reset(stageInfo, this);
            canTap = true;
            isTargetClearWait = false;
        }
        /// <summary>
        /// 为了保证游戏时间结束连击无效，任何时候，一旦GameState切换到GameOver，isForce转为false
        /// </summary>
        public void ChangeGameState(GameStates gamestate, bool isForce = true)
        {
            // Without isForce the call can leave any state except GameOver. Coroutines that finish
            // late with ChangeGameState(Normal, false) therefore cannot reopen an ended game.
            if (isForce || Singleton<GameData>.Instance.GameState != GameStates.GameOver)
            {
                Singleton<GameData>.Instance.GameState = gamestate;
            }

        }
        public GameStates GetGameState()
        {
            return Singleton<GameData>.Instance.GameState;
        }
        /// <summary>
        /// skill indexes Utils.SkillGo and is also cast to SkillEffect for the spawned
        /// SkillCollider, which gets the colour too. Numbers below 6 play "lianji" and the rest
        /// play "texiao".
        /// </summary>
        public void SkillTrigger(int skill, Vector3 position, ElementColor color)
        {
            Debug.Log("技能触发 " + skill);
            GameObject go = Instantiate(Utils.SkillGo[skill], EffectsLayer);
            go.transform.position = position;
            go.GetComponent<SkillCollider>().Color = color;
            go.GetComponent<SkillCollider>().skill = (SkillEffect)skill;
            if (skill < 6)
            {
                IdiomModel.Instance.PlayKCDog("lianji");
            }
            else
            {
                IdiomModel.Instance.PlayKCDog("texiao");
            }
        }
        /// <summary>
        /// No yield comes before yield break, so the whole effect runs during the coroutine's first
        /// step, inside StartCoroutine.
        /// </summary>
        public IEnumerator SkillTrigger(int Id, bool isUnited = true)
        {
            // The position is read first because group.Eliminate in the callback removes this
            // element's group before the skill prefab is placed.
            Vector3 position = Singleton<GameData>.Instance.GetElementAt(Id).transform.position;
            if (isUnited)
            {
                var group = Singleton<GameData>.Instance.GetElementAt(Id).Group;
                AfterCombine afterCombine = new AfterCombine(() =>
                {
                    int[] explodeEffects = group.GetExplodeEffect<ExplodeAbleElement>();
                    ElementColor color = (ElementColor)explodeEffects[1];
                    group.Eliminate();
                    SkillTrigger(explodeEffects[0], position, color);
                });
                // A group of several elements first combines onto the tapped element and runs
                // afterCombine when done; a single element runs it at once. In both cases
                // explodeEffects[0] is the skill number and explodeEffects[1] the colour.
                if (group.Count() > 1)
                {
                    group.CombineTo(Singleton<GameData>.Instance.GetElementAt(Id), afterCombine);
                }
                else
                {
                    afterCombine();
                }
            }
            else
            {
                // Without uniting, the effect comes from this one element and nothing is
                // eliminated here.
                int[] explodeEffects = Singleton<GameData>.Instance.GetExplodeEffectAt<ExplodeAbleElement>(Id);
                SkillTrigger(explodeEffects[0], position, (ElementColor)explodeEffects[1]);
            }

            yield break;
        }
        public void DelayElementAdd(Element element)
        {
            delayTriggerElements.Add(element);
        }
        public void DelayElementSkillEffect(SkillEffect skill)
        {
            DelayElementSkill = skill;
        }
        /// <summary>
        /// Sphere hurts every queued element in one HurtElements call. SphereBomb and SphereMissile
        /// trigger each element in turn, 0.1 s apart, skipping destroyed ones. Any other skill only
        /// empties the set.
        /// </summary>
        public IEnumerator DelayElementTrigger(SkillEffect skill)
        {
            if (delayTriggerElements.Count > 0)
            {

                if (skill == SkillEffect.Sphere)
                {
                    Singleton<GameData>.Instance.HurtElements(delayTriggerElements, this.gameObject);
                }
                else if (skill == SkillEffect.SphereBomb || skill == SkillEffect.SphereMissile)
                {
                    // Iterating a snapshot array keeps the loop valid if the set changes during
                    // the waits. Anything added meanwhile is removed by the Clear below.
                    Element[] elements = delayTriggerElements.ToArray();
                    for (int i = 0; i < elements.Length; i++)
                    {
                        Debug.Log(elements[i]);
                        if (elements[i] != null)
                        {
                            elements[i].DelayTrigger();
                            yield return new WaitForSeconds(0.1f);
                        }
                    }
                }
            }
            // The set is emptied and the data rebuilt even when nothing was queued.
            delayTriggerElements.Clear();
            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data);
            ChangeGameState(GameStates.Normal, false);
            yield return new WaitForEndOfFrame();
        }
        /// <summary>
        /// Closes input and spawns, under root, the god-skill prefab chosen by the GodSkillEffect
        /// value, placing it from the brick's position. The GodSkillCollider on it is told which
        /// skill it carries.
        /// </summary>
        void GodSkillTrigger(ArrayList arrayList)
        {
            canTap = false;
            int brickId = (int)arrayList[0];
            GodSkillEffect godSkill = (GodSkillEffect)arrayList[1];
            var go = Instantiate(Utils.GodSkillGo[(int)godSkill], root);
            Vector3 pos = Singleton<GameData>.Instance.GetPositionForGodSkill(brickId);
            if (godSkill == GodSkillEffect.GodHammer)
            {
                go.transform.position = pos;
            }
            else if (godSkill == GodSkillEffect.GodTruck)
            {
                // The truck keeps only the row height and starts at x = 0. The "Root" child shakes
                // for 1.5 s after a 0.2 s delay.
                pos = new Vector3(0, pos.y, 0);
                transform.Find("Root").DOShakePosition(1.5f, 0.1f, 10).SetDelay(0.2f);
                go.transform.position = pos;
            }
            else if (godSkill == GodSkillEffect.GodUFO)
            {
                // UFO timeline: from 0 to 0.5 s it moves to the brick's x, 2.5 units above the
                // column top, while scaling from 0.4 to 1. From 1 to 2 s it sinks 1 unit, and from
                // 4 to 4.5 s it flies 3 right and 3 up while shrinking to zero.
                Vector3 topPos = Singleton<GameData>.Instance.GetColumnTop(brickId) + Vector3.up * 2.5f;
                go.transform.localScale = Vector3.one * 0.4f;
                Sequence sequence = DOTween.Sequence();
                sequence.Append(go.transform.DOMove(new Vector3(pos.x, topPos.y), 0.5f));
                sequence.Insert(0, go.transform.DOScale(Vector3.one, 0.5f));
                sequence.Insert(1, go.transform.DOMove(new Vector3(pos.x, topPos.y - 1f), 1f));
                sequence.Insert(4, go.transform.DOMove(new Vector3(3 + pos.x, 3 + topPos.y), 0.5f));
                sequence.Insert(4, go.transform.DOScale(Vector3.zero, 0.5f));
                go.transform.position = IdiomModel.Instance.UFOPos;
            }
            else if (godSkill == GodSkillEffect.GodLastStep)
            {
                // Last step has no target position and sits at the world origin. GodReorder is not
                // placed here, because Update sends it to ReorderHandler.
                go.transform.position = Vector3.zero;
            }
            go.GetComponent<GodSkillCollider>().skill = godSkill;
        }
        /// <summary>
        /// Finishes a god skill after its effect. Hammer, truck and last step return to Normal
        /// unless the game is over and destroy go. UFO does the same but returns to Normal only
        /// when its set was non-empty. Hammer, truck and a non-empty UFO set clear
        /// delayTriggerElements and raise Game3D_ReBuild_Data. GodReorder only plays its sound.
        /// </summary>
        public IEnumerator DelayElementTriggerGod(GodSkillEffect skill, GameObject go)
        {
            if (skill == GodSkillEffect.GodHammer)
            {
                if (delayTriggerElements.Count > 0)
                {
                    Element[] elements = delayTriggerElements.ToArray();
                    for (int i = 0; i < elements.Length; i++)
                    {
                        if (elements[i] != null)
                        {
                            // Each queued element is looked up again by Id in GameData.elements
                            // and hurt on its own.
                            Singleton<GameData>.Instance.HurtElements((new Set<Element>() { Singleton<GameData>.Instance.elements[elements[i].Id] }), this.gameObject);
                        }
                    }
                }
                AllSDKManager.Vibrate();
                Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data);
                delayTriggerElements.Clear();
                // Normal returns 0.8 s after the hit, and then the hammer object is removed.
                yield return new WaitForSeconds(0.8f);
                ChangeGameState(GameStates.Normal, false);
                Destroy(go);

            }
            else if (skill == GodSkillEffect.GodTruck)
            {
                Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data);
                delayTriggerElements.Clear();
                ChangeGameState(GameStates.Normal, false);
                Destroy(go);
            }
            else if (skill == GodSkillEffect.GodUFO)
            {
                if (delayTriggerElements.Count > 0)
                {
                    // Sorting by Id puts the lowest Id first. Its column top plus one unit up
                    // becomes DestroyFadePos while DestroyFade is on.
                    var list = delayTriggerElements.ToList();
                    list.Sort((a, b) => { return a.Id.CompareTo(b.Id); });
                    Singleton<GameData>.Instance.DestroyFadePos = Singleton<GameData>.Instance.GetColumnTop(list[0].Id) + Vector3.up * 1;
                    Singleton<GameData>.Instance.DestroyFade = true;
                    // Walks from the highest Id down, hurting non-explode-able elements one at a
                    // time and removing them from the list. Every element costs 0.1 s, so 6 queued
                    // elements take 0.6 s before the 0.5 s pause.
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        if (!(list[i] is ExplodeAbleElement))
                        {
                            Singleton<GameData>.Instance.HurtElements(new Set<Element>() { list[i] }, this.gameObject);
                            list.RemoveAt(i);
                        }
                        yield return new WaitForSeconds(0.1f);
                    }
                    yield return new WaitForSeconds(0.5f);
                    Singleton<GameData>.Instance.DestroyFade = false;
                    Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data);
                    delayTriggerElements.Clear();
                    ChangeGameState(GameStates.Normal, false);

                    // Explode-able elements left in the list are hurt one by one, 2 s after the
                    // state returns to Normal.
                    yield return new WaitForSeconds(2);
                    for (int i = 0; i < list.Count; i++)
                    {
                        Singleton<GameData>.Instance.HurtElements(new Set<Element>() { list[i] }, this.gameObject);
                    }
                }
                Destroy(go);
            }
            else if (skill == GodSkillEffect.GodReorder)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.GodReorder);
            }
            else if (skill == GodSkillEffect.GodLastStep)
            {
                // Empties the layers without ending the game and rebuilds the board from the state
                // saved in GameData; Normal returns 1 s later.
                ClearOldData(true);
                //根据GameData中存储的上一次数据进行初始化
                Singleton<GameData>.Instance.ResetFromLast();
                yield return new WaitForSeconds(1);
                ChangeGameState(GameStates.Normal, false);
                Destroy(go);
            }
        }
        /// <summary>
        /// True for the listed obstacle and brick types. Explode-able elements count only when
        /// includeExplode is true, and null or any other element gives false.
        /// </summary>
        public bool CheckObstacle(Element element, bool includeExplode = false)
        {
            if (element is Brick || element is Box || element is Balloon || element is DogToy
                || element is Bulb || element is PoolTable || element is ColorCrayon
                || element is MagicBox || element is Doll || element is SugerBowl || element is Mussel
                || element is LampBelt || element is Jelly || element is SteelBox || element is Sheep
                || element is Bubble || element is Cage || element is Helicopter)
            {
                return true;
            }
            return includeExplode && element is ExplodeAbleElement;
        }
        /// <summary>
        /// Ends the guide by hiding the mask and dropping GuideInfo, so taps are no longer
        /// filtered.
        /// </summary>
        public void CheckGuideOver(ArrayList arrayList)
        {
            transform.Find("Mask").gameObject.SetActive(false);
            GuideInfo = null;
        }
        /// <summary>
        /// arrayList[0] must be an int array of element ids. Each element, and any bubble stored
        /// under the same id, re-runs InitGuide.
        /// </summary>
        public void CheckGuideElmentUpdate(ArrayList arrayList)
        {
            int[] ids = (int[])arrayList[0];
            for (int i = 0; i < ids.Length; i++)
            {
                Singleton<GameData>.Instance.elements[ids[i]].InitGuide();
                if (Singleton<GameData>.Instance._bubbles.ContainsKey(ids[i]))
                {
                    Singleton<GameData>.Instance._bubbles[ids[i]].InitGuide();
                }
            }
        }
        /// <summary>
        /// Returns 0 when id is not in the current guide step and 1 when it is. It returns 2 when
        /// id is also that step's tap target, after moving the finger to its screen position.
        /// Example: GIds[step] = {4, 7} and TIds[step] = 7 give 2 for 7, 1 for 4 and 0 for 5.
        /// </summary>
        public int CheckGuideById(int id, Transform transp)
        {
            int isGuideElement = 0;
            if (GuideInfo != null)
            {
                // A null or empty id list for the step means no element is guided.
                if (GuideInfo.GIds[IdiomModel.Instance.GuideStep] != null && GuideInfo.GIds[IdiomModel.Instance.GuideStep].Length > 0)
                {
                    int[] guides = GuideInfo.GIds[IdiomModel.Instance.GuideStep];
                    for (int i = 0; i < guides.Length; i++)
                    {
                        if (id == GuideInfo.TIds[IdiomModel.Instance.GuideStep] && guides[i] == id)
                        {
                            IdiomModel.Instance.SetFingerPos(Camera.main.WorldToScreenPoint(transp.position));
                            isGuideElement = 2;
                            return isGuideElement;
                        }
                        else if (guides[i] == id)
                        {
                            isGuideElement = 1;
                            return isGuideElement;
                        }
                    }
                }
            }
            return isGuideElement;
        }
        public void GameOver()
        {
            Debug.LogFormat($"游戏结束了");
        }
        public void GameWin()
        {
            Debug.LogFormat($"闯关成功");
        }
        public void QuitGameHandler(ArrayList arrayList)
        {
            ClearOldData();
        }
        /// <summary>
        /// arrayList holds the armed flag, then the GodSkillEffect; Update reads both on the next
        /// press.
        /// </summary>
        public void GodSkillStateHandler(ArrayList arrayList)
        {
            GodSkillArmed = (bool)arrayList[0];
            GodSkill = (GodSkillEffect)arrayList[1];
        }
        /// <summary>
        /// From here on Update reads no input and runs no polling.
        /// </summary>
        public void TargetWaitHandler(ArrayList arrayList)
        {
            isTargetClearWait = true;
        }
        /// <summary>
        /// The win sequence uses the remaining steps as the number of bonus missiles and StepPos as
        /// the start point of their stars.
        /// </summary>
        public void TargetClearHandler(ArrayList arrayList)
        {
            // 游戏结束，已经无法操作
            StartCoroutine(GameWin(IdiomModel.Instance.StepLeft, IdiomModel.Instance.StepPos));
        }
        /// <summary>
        /// Runs the win in three stages. It detonates every explode-able element left, turns up to
        /// count random bricks into missiles and fires them, then shows the fade and reports the
        /// stage as cleared.
        /// </summary>
        public IEnumerator GameWin(int count, Vector3 start)
        {
            // Forcing GameOver stops input, and every later ChangeGameState(..., false) leaves the
            // state alone.
            ChangeGameState(GameStates.GameOver, true);
            yield return new WaitUntil(CanGameOver); // 等技能动画播放完毕
            yield return new WaitForSeconds(1f);
            Debug.Log("结束流程第一阶段");
            Debug.Log("1结束流程delayTriggerElements.Count" + delayTriggerElements.Count);
            // Walks ids 0 to Count - 1 in GameData.elements and queues the explode-able ones; the
            // set ignores duplicates.
            for (int i = 0; i < Singleton<GameData>.Instance.elements.Count; i++)
            {
                if (Singleton<GameData>.Instance.elements[i] != null)
                {
                    if (Singleton<GameData>.Instance.elements[i] is ExplodeAbleElement)
                    {
                        DelayElementAdd(Singleton<GameData>.Instance.elements[i]);
                    }
                }
            }
            Debug.Log("2结束流程delayTriggerElements.Count" + delayTriggerElements.Count);
            // Each queued element is hurt on its own, 0.3 s apart. The sequence then waits for the
            // resulting skills to finish before rebuilding.
            if (delayTriggerElements.Count > 0)
            {
                Element[] elements = delayTriggerElements.ToArray();
                for (int i = 0; i < elements.Length; i++)
                {
                    if (elements[i] != null)
                    {
                        Singleton<GameData>.Instance.HurtElements((new Set<Element>() { elements[i] }), this.gameObject);
                        yield return new WaitForSeconds(0.3f);
                    }
                }
                yield return new WaitUntil(CanGameOver); // 等技能动画播放完毕

                Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data);
                delayTriggerElements.Clear();
                yield return new WaitForSeconds(0.5f);
                elements = null;
            }
            Debug.Log("结束流程第二阶段");
            Debug.Log("1结束流程delayTriggerElements.Count" + delayTriggerElements.Count);
            // Bonus targets are drawn from the Brick elements still in GameData after the rebuild.
            List<Element> bricks = new List<Element>();
            foreach (var e in Singleton<GameData>.Instance.elements.Values)
            {
                if (e is Brick)
                {
                    bricks.Add(e);
                }
            }
            List<Element> TargetElements = new List<Element>();
            // Each pick is removed from the pool, so no brick is chosen twice; picking stops when no
            // brick is left.
            for (int i = 0; i < count && bricks.Count > 0; i++)
            {
                int index = Random.Range(0, bricks.Count);
                TargetElements.Add(bricks[index]);
                bricks.RemoveAt(index);
            }
            // One star flies per picked brick, launched 0.08 s apart, and the step count drops as
            // each star effect loads.
            for (int i = 0; i < TargetElements.Count; i++)
            {
                // Copies i for the callbacks, which run after the loop variable has moved on.
                int targetIndex = i;
                // The LastStep sound plays on every second target, for i = 1, 3, 5 and so on.
                if (i % 2 == 1)
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.LastStep, true);
                }
                RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_xinxin_fasan.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go) =>
                {
                    if (ok)
                    {
                        --IdiomModel.Instance.StepLeft;
                        GameObject target = go as GameObject;
                        target.transform.eulerAngles = this.transform.eulerAngles;
                        target.transform.position = start;
                        target.transform.DOMove(TargetElements[targetIndex].transform.position, 0.8f).OnComplete(() =>
                        {
                            Singleton<GameData>.Instance.HurtElements((new Set<Element>() { TargetElements[targetIndex] }), this.gameObject);
                            // The hit brick is replaced by a random missile under the same Id,
                            // given its own new Group and queued for triggering below. It grows to
                            // 1.8 times brick scale in 0.06 s and settles back from 0.18 s.
                            var element = ElementFactory.CreateRandomMissile(TargetElements[targetIndex].Id, TargetElements[targetIndex].transform.position, root, false);
                            element.Group = new Group();
                            DelayElementAdd(element);
                            element.transform.DOScale(Utils.BrickScale * 1.8f, 0.06f);
                            element.transform.DOScale(Utils.BrickScale, 0.12f).SetDelay(0.18f);
                            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_hecheng_daodan.prefab", true, EffectsLayer, (ok1, go1) =>
                            {
                                if (ok1)
                                {
                                    GameObject effect = go1 as GameObject;
                                    effect.transform.eulerAngles = this.transform.eulerAngles;
                                    effect.transform.position = element.transform.position;
                                    Destroy(effect, 1);
                                }
                            });
                            Debug.Log("2 " + element.transform.parent);
                        });
                        // The star is removed 0.85 s after loading, just after its 0.8 s flight
                        // ends.
                        Destroy(target, 0.85f);
                    }
                });
                yield return new WaitForSeconds(0.08f);
            }
            // Covers the last flight. With 5 targets the loop has already waited 0.4 s, and this
            // adds 0.8 + 0.4 = 1.2 s.
            yield return new WaitForSeconds(0.8f + TargetElements.Count * 0.08f);
            Debug.Log("2结束流程delayTriggerElements.Count" + delayTriggerElements.Count);
            if (delayTriggerElements.Count > 0)
            {
                // Missiles fire one by one, 0.5 s apart, and then the set is cleared.
                Element[] missiles = delayTriggerElements.ToArray();
                for (int i = 0; i < missiles.Length; i++)
                {
                    if (missiles[i] != null)
                    {
                        missiles[i].DelayTrigger();
                        yield return new WaitForSeconds(0.5f);
                    }
                }
                Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data);
                delayTriggerElements.Clear();
            }
            Debug.Log("结束流程结束");
            // Once the last skills settle, the fade effect appears. A second later the stage is
            // reported and the continue signal is sent.
            yield return new WaitUntil(CanGameOver); // 等技能动画播放完毕
            yield return new WaitForSeconds(1f);
            WinDestroyFade();
            yield return new WaitForSeconds(1f);

            WinDirectHandler(null);
            IdiomSignalManager.Instance.ViewSignalManager.IdiomContinueGameSignal.Dispatch();//派送信号
        }
        /// <summary>
        /// Reports Stage_Clear_Single with the stage's TemplateId and the current star count, using
        /// stageInfo set by NewGameHandler. Game3D_WIN_DIRECT reaches it directly, without the win
        /// sequence.
        /// </summary>
        public void WinDirectHandler(ArrayList arrayList)
        {
            int star = IdiomModel.Instance.CurStar;
            Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_OnMissionSuccess, new ArrayList() { MissionType.Stage_Clear_Single, stageInfo.TemplateId, star });
        }
        /// <summary>
        /// Answers every Game3D_ReBuild_Data event raised in this class by rebuilding GameData.
        /// </summary>
        void RebuildDataHandler(ArrayList arrayList)
        {
            Singleton<GameData>.Instance.ReBuildData();
        }
        /// <summary>
        /// Spawns the fade prefab loaded in Start at a position GameData picks at random.
        /// </summary>
        public void WinDestroyFade()
        {
            GameObject fade = Instantiate(Utils.DestroyFade);
            fade.transform.position = Singleton<GameData>.Instance.RandomDestroyFadePosition();
        }
        /// <summary>
        /// arrayList holds create flags for horizontal missile, bomb and sphere, then a row and a
        /// column passed on as notInRow and notInColumn. Any created item counts toward the
        /// Use_Item_Before_Game mission and regroups the board.
        /// </summary>
        void ReplaceBrickWithItemHandler(ArrayList arrayList)
        {
            bool[] isCreate = (bool[])arrayList[0];
            int notInRow = (int)arrayList[1];
            int notInColumn = (int)arrayList[2];
            if (isCreate[0])
            {
                Singleton<GameData>.Instance.RandomReplaceBrickTo(ElementType.MissileHorizon, notInRow, notInColumn);
            }
            if (isCreate[1])
            {
                Singleton<GameData>.Instance.RandomReplaceBrickTo(ElementType.Bomb, notInRow, notInColumn);
            }
            if (isCreate[2])
            {
                Singleton<GameData>.Instance.RandomReplaceBrickTo(ElementType.Sphere, notInRow, notInColumn);
            }
            if (isCreate[0] || isCreate[1] || isCreate[2])
            {
                Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_OnMissionSuccess, new ArrayList() { MissionType.Use_Item_Before_Game });
                Singleton<GameData>.Instance.ReGroup();
            }
        }
    }
}
