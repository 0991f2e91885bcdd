using com.bribevex.Common;

namespace com.bribevex.Context.UI
{
    /// <summary>
    /// How each screen opens: full screen or popup, where its prefab is, its canvas layer and how
    /// long it stays cached once closed.
    /// </summary>
    public static class UIConfig
    {
        /// <summary>
        /// How long a closed screen is kept for a quick reopen, in seconds (its value). Only Temp
        /// screens are destroyed when their time is up; Keep screens stay.
        /// </summary>
        public enum CacheType
        {
            Keep = 0,
            Temp = 60,
        }

        /// <summary>
        /// One screen's settings; ExtraCacheTime grows by 30 seconds at each show and is added to
        /// the cache time.
        /// </summary>
        public class UIData
        {
            public UIDefine.OpenType Type;
            public CacheType CacheType;
            public SortingLayerType SortingLayerType = SortingLayerType.Default;
            public string ResourcePath;
            /// <summary>Seconds after which a shown screen closes by itself; 0 for never.</summary>
            public float AutoHideTime;
            public int ExtraCacheTime;
        }

        public const string UIResourceFolder = "Prefabs/UIs";

        /// <summary>
        /// The settings of a screen: the base screens (main, level, loading, login) are full
        /// screens kept once closed, the others popups cached for a while. A screen's prefab is
        /// Prefabs/UIs/(its name).
        /// </summary>
        public static UIData GetUIData(UIDefine.Name uiName)
        {
            var isFullScreen = IsFullScreen(uiName);
            return new UIData
            {
                Type = isFullScreen ? UIDefine.OpenType.FullScreen : UIDefine.OpenType.PopUp,
                CacheType = isFullScreen ? CacheType.Keep : CacheType.Temp,
                ResourcePath = PathUtils.CombinePath(UIResourceFolder, uiName.ToString()),
            };
        }

        private static bool IsFullScreen(UIDefine.Name uiName)
        {
            switch (uiName)
            {
                case UIDefine.Name.IdiomMain:
                case UIDefine.Name.IdiomFillInTheBlank:
                case UIDefine.Name.IdiomLoading:
                case UIDefine.Name.Login:
                case UIDefine.Name.SceneLoading:
                    return true;
                default:
                    return false;
            }
        }
    }
}
