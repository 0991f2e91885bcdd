/*
 * Builds the scrolling level map for the Tetris idiom mode: how many level elements exist, where
 * each one sits and where the content is scrolled. Init places the top background from
 * ElementCount and then builds the wrap content, which calls OnInitializeElement for each element.
 * SetLevelPostion and GotoLevelPostion scroll to a contentY read from the coordinate table row for
 * a level.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace com.bribevex.Context.Game.Idiom
{
    using SDK;
    using SDK.UI;
    using UI;
    using Common;

    public class TetrisLevelPanelElementView : UIScrollElementView
    {

        [AutoUIInject("Viewport/Content")]
        public RectTransform Content;

        [AutoUIInject("Viewport/Content/Level")]
        public GameObject obj_level;

        [AutoUIInject("Viewport/Content/BG/Up")]
        public GameObject obj_up;

        [AutoUIInject("Viewport/Content/BG/Down")]
        public GameObject obj_down;

        private IdiomMainUIView _uiView;
        private List<int> _showStages;
        private bool _isShowCurrentStageHint;

        public TetrisLevelPanelElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate) : base(elementViewTransform, onClickDelegate)
        {
        }

        internal void Init()
        {
            // The top background sits above all the elements. With 6 elements its y is 1280 * 6 +
            // 500 = 8180, so ElementCount must already be correct when Init runs.
            obj_up.transform.localPosition = new Vector3(0, 1280 * ElementCount() + 500, 0);
            InitUIWrapContent();
        }


        public void SetLevelPostion()
        {
            // Uses CurLevel, while GotoLevelPostion uses Level. Both read contentY from the
            // coordinate table row keyed by that level.
            TableTemplateCoordinate tableData = ManagerMediator.DataManager.GetTableData<TableTemplateCoordinate>(Singleton<IdiomModel>.Instance.CurLevel);
            Debug.Log("huadong"+ tableData.contentY);
            Content.anchoredPosition = new Vector2(0, tableData.contentY);

            Content.sizeDelta = new Vector2(0, -128000);
        }
        public void GotoLevelPostion()
        {
            TableTemplateCoordinate tableData = ManagerMediator.DataManager.GetTableData<TableTemplateCoordinate>(Singleton<IdiomModel>.Instance.Level);
            Content.anchoredPosition = new Vector2(0, tableData.contentY);
        }

        public override string GetElementPrefabResourcePath()
        {
            return PathUtils.TetrisLevelElementViewResourcePath;
        }

        public override int ElementCount()
        {
            // Groups levels into blocks of 30, adds one spare block and uses 3 elements per block.
            // Level 1 gives (0 + 2) * 3 = 6 elements, and level 31 gives (1 + 2) * 3 = 9.
            return ((Singleton<IdiomModel>.Instance.Level - 1) / 30 + 2) * 3;
        }

        private int _focusStageId;
        private bool _isFousStageId;
        public override void OnInitializeElement(GameObject go, int dataIndex)
        {
            TetrisLevelElementView levelView = AutoInjectUI.TouchAutoInjectUI<TetrisLevelElementView>(go);
            // Each element is reparented under the Level node before it is filled with its data
            // index.
            levelView.transform.parent = obj_level.transform;
            // 设置关卡数据
            levelView.Refresh(dataIndex);

            // The content height is reset on every element to 1280 per element, so it follows
            // ElementCount as the level changes.
            Content.sizeDelta = new Vector2(0, -1280 * ElementCount());

            // Elements are spaced 1280 apart with a 200 offset, so index 0 sits at y 1480 and
            // index 1 at y 2760.
            levelView.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 1280 * (dataIndex + 1) + 200);  
        }
           
    }
}
