using com.bribevex.Common;
using com.bribevex.ChannelSDK;
using com.bribevex.Context.UI;
using System.Collections;
using com.bribevex.Context.Game.Idiom;
using IFix;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.Game
{
    public class GameRoot : ContextRoot<GameRoot, GameContext>
    {
        private static bool _isApplicationQuited = false;

        public event System.Action<float> UpdateEvent;
        public event System.Action<float> FixedUpdateEvent;
        public event System.Action<float> LateUpdateEvent;
        public event System.Action DestroyEvent;
        public event System.Action WhenAppActive;
        public event System.Action WhenAppInactive;
        
        public static bool IsApplicationQuited { get { return _isApplicationQuited; } }
        
        private bool _isPause = false;
        private bool _isFocus = false;

        void Awake()
        {
            s_Instance = this;

            ContextEntranceUtils.Entrance = Common.Entrance.Game;
            ContextEntranceUtils.EntranceRoot = this;

            GameObject.DontDestroyOnLoad(gameObject);

            Application.targetFrameRate = 30;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            #region 逻辑相关
            Init();
            #endregion
        }

        void Update()
        {
            if (UpdateEvent == null)
                return;
            UpdateEvent(Time.deltaTime);

        }

        void FixedUpdate()
        {
            if (FixedUpdateEvent == null)
                return;
            FixedUpdateEvent(Time.fixedDeltaTime);
        }

        void LateUpdate()
        {
            if (LateUpdateEvent == null)
                return;
            LateUpdateEvent(Time.deltaTime);
        }

        protected override void OnDestroy()
        {
            if (DestroyEvent != null)
            {
                DestroyEvent();
            }
            System.GC.Collect();
        }

        void OnEnable()
        {
            _isPause = false;
            _isFocus = false;
        }

        void OnApplicationPause()
        {
            if (Application.isMobilePlatform == false)
                return;
            LogManager.Log("OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus);

            if (_isPause == false)
            {
                if (WhenAppActive != null)
                    WhenAppActive();
            }
            else
            {
                _isFocus = true;
            }
            _isPause = true;
        }
        
        void OnApplicationFocus()
        {
            if (Application.isMobilePlatform == false)
                return;
            LogManager.Log("OnApplicationPause isPause " + _isPause + " isFocus " + _isFocus);

#if UNITY_ANDROID
            if (_isFocus && _isPause)
            {
                if (WhenAppInactive != null)
                    WhenAppInactive();
                _isPause = false;
                _isFocus = false;
            }
            if (_isPause == true)
            {
                _isFocus = true;
            }
#else
            if (_isFocus == true)
            {
                _isPause = false;
                _isFocus = false;
            }
#endif
            #region ios notification
            IOSNotificationManager.ResetNotification();
            #endregion

            #region 防沉迷
            AntiAddictionManager.Instance.Init();
            #endregion
        }
        
        void OnClickEscape()
        {
            PlatformDevice.Instance.QuitApp();
        }

        void OnApplicationQuit()
        {
            if (!_isApplicationQuited)
            {
                LogManager.LogInfo("OnApplicationQuit!");
            }
            {
                _isApplicationQuited = true;
            }

        }

        void Init()
        {
            // 强行启动协程
            ContextEntranceUtils.StaticStartCoroutine(InitAsync());
        }

        IEnumerator InitAsync()
        {
            Singleton<InjectFix>.Instance.Inject();

            UIModel.Instance.UICanvasGo = GameObject.FindWithTag(Tag.UIRoot.ToString());
            if (null == UIModel.Instance.UICanvasGo)
            {
                LogManager.LogError("无法找到UICanvasGo");
                yield break;
            }
            LogManager.Instance.StartWatch();

            System.DateTime dt = System.DateTime.Now;
            dt = dt.ToUniversalTime();
            UnityEngine.Random.InitState((int)dt.ToBinary());
            LogManager.Instance.PrintWatch("GameRoot:Init");

            yield return CommonManager.Instance.InitAsync();
            LogManager.Instance.PrintWatch("CommonManager.Instance.Init");
            yield return null;

            UnitySDKManager.Instance.Init();
            this.UpdateEvent += CommonManager.Instance.Tick;
            this.UpdateEvent += UnitySDKManager.Instance.Tick;
            this.FixedUpdateEvent += UnitySDKManager.Instance.FixedTick;
            InputDevice.Instance.OnEscapeSignal.AddListener(OnClickEscape);

            yield return null;
#if SUPPORT_CRASHREPORT
            CrashReport.Instance.Init();
#endif
            GameObjectHelper.TouchComponent<ClientDebug>(gameObject);
            ContextRoot<GameRoot, GameContext>.Instance.Context = new GameContext(ContextRoot<GameRoot, GameContext>.Instance);
            yield return null;
        }
    }
}
