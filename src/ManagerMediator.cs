/*
 * Properties that reach the managers owned by the CommonManager and UnitySDKManager singletons.
 * Each getter reads the singleton's Instance on every call and caches nothing.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.Entity;
using com.bribevex.SDK.UI;
using UnityEngine;

namespace com.bribevex
{
    /// <summary>
    /// Short access to the managers that CommonManager, UnitySDKManager and the other singletons
    /// own.
    /// </summary>
    public static class ManagerMediator
    {
        public static DataManager DataManager
        {
            // TextDict and ConfigManager below also go through this getter, so they depend on
            // CommonManager.Instance too.
            get { return CommonManager.Instance.DataManager; }
        }

        public static TextDict TextDict
        {
            get { return DataManager.TextDict; }
        }

        public static ConfigManager ConfigManager
        {
            get { return DataManager.ConfigManager; }
        }

        public static SystemTimeManager SystemTimeManager
        {
            get { return CommonManager.Instance.SystemTimeManager; }
        }

        public static TaskQueueManager TaskQueueManager
        {
            get { return CommonManager.Instance.TaskQueueManager; }
        }

        public static DailyRefreshTimeManager DailyRefreshTimeManager
        {
            get { return CommonManager.Instance.DailyRefreshTimeManager; }
        }

        public static CentreServerDailyRefreshTimeManager CentreServerDailyRefreshTimeManager
        {
            get { return CommonManager.Instance.CentreServerDailyRefreshTimeManager; }
        }

        /// <summary>
        /// The GameRecord that AudioManager reads its music and sound switches from.
        /// </summary>
        public static GameRecord GameRecord
        {
            get { return UnitySDKManager.Instance.GameRecord; }
        }

        public static AudioManager AudioManager
        {
            get { return UnitySDKManager.Instance.AudioManager; }
        }

        public static UIDynamicEffectManager UIDynamicEffectManager
        {
            get { return UnitySDKManager.Instance.UIDynamicEffectManager; }
        }

        public static ActorObjectManager ActorObjectManager
        {
            get { return UnitySDKManager.Instance.ActorObjectManager; }
        }

        public static PrefabPoolManager UIModelPreloadedPrefabPoolManager
        {
            get { return UnitySDKManager.Instance.UIModelPreloadedPrefabPoolManager; }
        }

        public static ScreenDevice ScreenDevice
        {
            get { return UnitySDKManager.Instance.ScreenDevice; }
        }

        /// <summary>
        /// The camera that renders the game scene: the one tagged MainCamera.
        /// </summary>
        public static Camera SceneCamera
        {
            // Camera.main finds the first enabled camera tagged MainCamera each time it is read,
            // and it is null when no such camera exists.
            get { return Camera.main; }
        }
    }
}
