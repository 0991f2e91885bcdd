using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// UI加载状态
    /// </summary>
    public class UILoadState
    {
        /// <summary>
        /// UI名称
        /// </summary>
        public UIDefine.Name UIName;
        /// <summary>
        /// UI数据
        /// </summary>
        public UIConfig.UIData UIData;
        /// <summary>
        /// UI视图
        /// </summary>
        public UIView UIView;
        /// <summary>
        /// 资源加载器
        /// </summary>
        public AbstractResourceLoader UIResourceLoader;

        /// <summary>
        /// 处理释放
        /// </summary>
        public void DoDispose()
        {
            // A state may exist without a view, for instance when disposal happens before loading
            // finished; in that case there is nothing to tear down.
            if (null == this.UIView)
            {
                return;
            }
            // Only the view is destroyed. UIView is not set to null afterwards and
            // UIResourceLoader is not touched here, so calling this twice calls DestroyUI twice.
            this.UIView.DestroyUI();
        }
    }
}
