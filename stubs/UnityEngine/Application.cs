// Stand-in for UnityEngine (plain, for running the game without Unity): Application, the running program's facts.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public static class Application
    {
        private static string _persistentDataPath;

        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>Folder for saved data; the host sets it (default: ./save under the current directory).</summary>
        public static string persistentDataPath
        {
            get => _persistentDataPath ?? Path.Combine(Directory.GetCurrentDirectory(), "save");
            set => _persistentDataPath = value;
        }

        /// <summary>Sets EngineHost.QuitRequested; the host decides when to stop.</summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }
}
