/*
 * Six-entry scroll list of table icons for a GeXingHuaUIView. Init stores the view and builds the
 * wrap content. Each element that comes into view gets a BallGeXingHuaElementView, which shows a
 * lock when its index is not in Model.HaveTableIcon and a selection marker when it equals
 * SelectTableIcon. A click on an owned, unselected icon saves it and asks the view to
 * RefreshTableIcon.
 */
using com.bribevex.SDK.UI;
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.Context.UI;
using System;
using strange.extensions.command.impl;
using UnityEngine.UI;
using com.bribevex.Context.Event;

namespace com.bribevex.Context.Game.Idiom
{
    public class TableIconScrollView : UIScrollElementView
    {
        public TableIconScrollView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
           : base(elementViewTransform, onClickDelegate)
        {
        }

        private GeXingHuaUIView _view;

        public void Init(GeXingHuaUIView view)
        {
            _view = view;
            // _view must be set before InitUIWrapContent, because elements created during it read
            // the view in OnInitializeElement.
            InitUIWrapContent(null, false);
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
            // Null objects and indexes outside 0–5 are ignored rather than refreshed.
            if (null == go || dataIndex < 0 || dataIndex >= ElementCount())
            {
                return;
            }
            go.TouchAutoInjectUI<BallGeXingHuaElementView>().Refresh(_view, dataIndex);
        }

        private class BallGeXingHuaElementView : AutoInjectUI
        {
            [AutoUIInject(true)]
            public EventTriggerListener Table;
            [AutoUIInject(true)]
            public Image TableIcon;
            [AutoUIInject("Select")]
            public GameObject Select;
            [AutoUIInject("Suo")]
            public GameObject Suo;


            private GeXingHuaUIView _view;
            private int _index;

            public void Refresh(GeXingHuaUIView view, int index)
            {
                _view = view;
                _index = index;

                // The element index doubles as the table icon id checked in the model.
                var isHave = view.Model.HaveTableIcon.Contains(index);
                GameObjectHelper.SetActiveSilent(Suo, !isHave);
                GameObjectHelper.SetActiveSilent(Select, index == view.Model.SelectTableIcon);
 
                Table.OnClickDelegate = (go, data) =>
                {
                    ManagerMediator.AudioManager.PlayAudio(Common.AudioId.Button);
                    // Ownership and selection are rechecked when the icon is clicked, not taken
                    // from the Refresh snapshot. Locked or already-selected icons do nothing
                    // beyond the button sound.
                    if (!_view.Model.HaveTableIcon.Contains(index) || _view.Model.SelectTableIcon == index)
                    {
                        return;
                    }
                    _view.Model.SaveSelectTableIcon(index);
                    _view.RefreshTableIcon();
                };
            }
        }
    }
}
