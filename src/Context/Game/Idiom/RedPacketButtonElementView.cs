/*
 * Drives the red packet button group. Init hides every part, builds a paused wobble tween for the
 * GetAD icon and wires both click handlers to RedPacketManager. Refresh then reads
 * RedPacketManager.Instance.isHaveRedCash to pick which button shows, play or pause the wobble,
 * and flash RedPacketAnimation. Init must run before any Refresh that refreshes the button,
 * because that path uses the tween Init creates.
 */
using com.bribevex.SDK.UI;
using com.bribevex.Common;
using com.bribevex.SDK.RedPacket;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using com.bribevex.SDK;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game.Idiom;

namespace com.bribevex.Context.Game.Idiom
{
    public class RedPacketButtonElementView : UIElementView
    {
        /// <summary>
        /// Created only in Init; until then it is null, so Refresh would fail if it reached Play or
        /// Pause.
        /// </summary>
        private  Sequence getADAnim;
        private const float animEuler = 30f;
        private const float animTime = 0.05f;
        [AutoUIInject("GetCash")]
        public EventTriggerListener GetCash;
        [AutoUIInject("GetAD/Icon")]
        public EventTriggerListener GetAD;
        [AutoUIInject("GetAD/Icon")]
        public Image GetADIcon;
        [AutoUIInject("GetCash/Text")]
        public Text GetCashText;
        [AutoUIInject("RedPacketAnimation")]
        public GameObject RedPacketAnimation;

        public RedPacketButtonElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        public void Refresh(RedPacketButtonParameter parameter)
        {
            // Both guards return before anything changes, so neither the flash nor the buttons
            // update while IsAllNotHave is set or the manager has not initialised.
            if (Singleton<IdiomModel>.Instance.IsAllNotHave)
                return;
            if (!RedPacketManager.IsInitSuccess)
                return;
            //首先判断是否需要播放动画
            if (parameter.IsCanPlayRedPacketAnimation && RedPacketManager.Instance.isHaveRedCash)
            {
                // The flash shows only when the caller allows it and cash is available; the
                // delayed action hides it 1.3 seconds later.
                GameObjectHelper.SetActiveSilent(RedPacketAnimation, true);
                ManagerMediator.TaskQueueManager.DelayAction(() =>
                {
                    GameObjectHelper.SetActiveSilent(RedPacketAnimation, false);
                }, 1.3f);
            }
            // A call can flash the animation without touching the buttons by leaving
            // IsRefreshButton false.
            if (!parameter.IsRefreshButton)
                return;
            //然后刷新组件
            bool isOn = RedPacketManager.Instance.isHaveRedCash;
            // Exactly one of GetCash or the GetAD parent is visible. GetAD is the icon, so its
            // parent holds the whole GetAD group.
            GameObjectHelper.SetActiveSilent(GetCash.gameObject, !isOn);
            GameObjectHelper.SetActiveSilent(GetAD.transform.parent.gameObject, isOn);
            GetCashText.text = RedPacketManager.Instance.cashNum.text;
            // The wobble runs only while the GetAD group is visible.
            if (RedPacketManager.Instance.isHaveRedCash)
            {
                getADAnim.Play();
            }
            else
            {
                getADAnim.Pause();
            }
        }

        public void Init()
        {
            // The root is hidden when IsNextVersion returns true. Otherwise the parts below stay
            // hidden until Refresh decides what to show.
            GameObjectHelper.SetActiveSilent(Transform.gameObject, !ConfigManager.AppInfoConfig.IsNextVersion());
            GameObjectHelper.SetActiveSilent(GetCash.gameObject, false);
            GameObjectHelper.SetActiveSilent(GetAD.transform.parent.gameObject, false);
            GameObjectHelper.SetActiveSilent(RedPacketAnimation, false);

            // Seven 0.05 second rotations swing the icon to -30, 15, -30, 15, -30, 15 and then -11
            // degrees. That is 0.35 seconds of motion, followed by a 1 second pause.
            getADAnim = DOTween.Sequence();
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -animEuler), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, animEuler / 2), animTime));
            getADAnim.Append(GetADIcon.transform.DORotate(new Vector3(0, 0, -11f), animTime));
            getADAnim.AppendInterval(1f);
            // -1 loops forever. Yoyo plays each loop forward and then backward.
            getADAnim.SetLoops(-1, LoopType.Yoyo);
            // Paused at once so it starts only when Refresh finds cash.
            getADAnim.Pause();
            GetCash.OnClickDelegate = (GameObject go, UnityEngine.EventSystems.PointerEventData data) =>
            {
                RedPacketManager.Instance.GetCashHandler();
            };
            GetAD.OnClickDelegate = (GameObject go, UnityEngine.EventSystems.PointerEventData data) =>
            {
                RedPacketManager.Instance.GetADHandler(true);
            };
        }
    }
}
