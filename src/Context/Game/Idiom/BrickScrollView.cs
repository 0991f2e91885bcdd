/*
 * Drives a recycled scroll list of six ball skins. Init stores the owning GeXingHuaUIView before
 * building the wrap content, so each element initialised afterwards can read its model. Each
 * element view then shows the lock, icon and selection mark for its index. It also handles a click
 * that switches the selected ball and asks the owning view to redraw.
 */
using System;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using com.bribevex.SDK;
using com.bribevex.SDK.UI;
using UnityEngine;
using UnityEngine.UI;
using com.bribevex.SDK.Layout;
using com.bribevex.SDK.Layout.Recycle;

namespace com.bribevex.Context.Game.Idiom
{
    public class BrickScrollView : UIScrollElementView
    {
        public BrickScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) :
            base(elementViewTransform, onClickDelegate)
        {
        }

        private GeXingHuaUIView _view;

        public void Init(GeXingHuaUIView view)
        {
            _view = view;
            InitUIWrapContent();
        }

        public override string GetElementPrefabResourcePath()
        {
            return PathUtils.IdiomBallGeXingHuaElementViewResourcePath;
        }

        public override int ElementCount()
        {
            return 6;
        }

        public override void OnInitializeElement(GameObject go, int dataIndex)
        {
            // Skips null objects and any index outside 0 to 5.
            if (null == go || dataIndex < 0 || dataIndex >= ElementCount())
            {
                return;
            }

            go.TouchAutoInjectUI<BallGeXingHuaElementView>().Refresh(_view, dataIndex);
        }

        private class BallGeXingHuaElementView : AutoInjectUI
        {
            [AutoUIInject(true)] public EventTriggerListener Brick;
            [AutoUIInject("Icon")] public Image BallIcon;
            [AutoUIInject("Select")] public GameObject Select;
            [AutoUIInject("Suo")] public GameObject Suo;
            private GeXingHuaUIView _view;
            private int _index;

            public void Refresh(GeXingHuaUIView view, int index)
            {
                _view = view;
                _index = index;
                // An owned ball shows its icon and hides the lock, and an unowned one does the
                // reverse; the selection mark appears only on the index equal to SelectBall.
                bool haveBall = view.Model.HaveBall.Contains(index);
                Suo.SetActiveSilent(!haveBall);
                BallIcon.gameObject.SetActiveSilent(haveBall);
                Select.SetActiveSilent(index == view.Model.SelectBall);
				// The sprite name is built from the index, so index 3 loads Image_QiuQiu_Ball_3.
				RSpriteLoader.SetSprite(BallIcon, "Image_QiuQiu_Ball_" + index, false);

                Brick.OnClickDelegate = (go, data) =>
                {
                    // Clicks on an unowned ball, or on the ball already selected, do nothing.
                    if (!_view.Model.HaveBall.Contains(index) || _view.Model.SelectBall == index)
                    {
                        return;
                    }
                    
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Button);
                    _view.Model.ChangeDogSkin(index);
                    _view.Model.SaveSelectBall(index);
                    _view.RefreshBall();
                };
            }
        }
    }
}
