using com.bribevex.SDK.Layout.Recycle;
using UnityEngine;

namespace com.bribevex.SDK.UI
{
    /// <summary>
    /// An element view that lists ElementCount copies of an element prefab in its content (by
    /// default the child "Viewport/Content", as in a scroll view), each set up by
    /// OnInitializeElement with its data index.
    /// </summary>
    public abstract class UIScrollElementView : UIElementView
    {
        private UIWrapContent _wrapContent;

        protected UIScrollElementView(Transform elementViewTransform, EventTriggerListener.PointerDelegate onClickDelegate)
            : base(elementViewTransform, onClickDelegate)
        {
        }

        public abstract string GetElementPrefabResourcePath();

        public abstract int ElementCount();

        public abstract void OnInitializeElement(GameObject go, int dataIndex);

        /// <summary>
        /// Builds the elements anew in content (the default content when null); with
        /// isResetPosition the content goes back to its start.
        /// </summary>
        protected void InitUIWrapContent(Transform content = null, bool isResetPosition = true)
        {
            content = content ?? Transform.Find("Viewport/Content") ?? Transform;
            if (_wrapContent == null || _wrapContent.transform != content)
            {
                _wrapContent = content.gameObject.TouchComponent<UIWrapContent>();
            }
            GameObject prefab = null;
            RAssetFileLoader<GameObject>.Load(GetElementPrefabResourcePath(), (ok, asset) => prefab = asset as GameObject, false, LoaderMode.Sync);
            _wrapContent.Fill(prefab, ElementCount(), OnInitializeElement);
            if (isResetPosition && content is RectTransform rectTransform)
            {
                rectTransform.anchoredPosition = Vector2.zero;
            }
        }
    }
}
