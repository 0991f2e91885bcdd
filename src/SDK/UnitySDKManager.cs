using com.bribevex.Common;
using com.bribevex.SDK.Audio;
using com.bribevex.SDK.Entity;
using com.bribevex.SDK.UI;

namespace com.bribevex.SDK
{
    /// <summary>
    /// Owns the managers that live beside the engine: the saved record, audio, input and the
    /// visual effect and actor managers. The game root ticks it each frame.
    /// </summary>
    public class UnitySDKManager : UnitySingletonPersistent<UnitySDKManager>
    {
        private GameRecord _gameRecord;
        private AudioManager _audioManager;

        public GameRecord GameRecord
        {
            get { return _gameRecord ?? (_gameRecord = new GameRecord()); }
        }

        public AudioManager AudioManager
        {
            get { return _audioManager ?? (_audioManager = new AudioManager()); }
        }

        public UIDynamicEffectManager UIDynamicEffectManager { get; } = new UIDynamicEffectManager();

        public ActorObjectManager ActorObjectManager { get; } = new ActorObjectManager();

        public PrefabPoolManager UIModelPreloadedPrefabPoolManager { get; } = new PrefabPoolManager();

        public ScreenDevice ScreenDevice { get; } = new ScreenDevice();

        /// <summary>
        /// Reads the saved settings, so they are in place before anything plays.
        /// </summary>
        public void Init()
        {
            LogManager.Log("UnitySDKManager.Init music ", GameRecord.System.IsMusicOn, " sound ", GameRecord.System.IsSoundEffectOn);
        }

        public void Tick(float deltaTimeInSecond)
        {
            InputDevice.Instance.Tick();
        }

        public void FixedTick(float deltaTimeInSecond)
        {
        }
    }
}
