/*
 * Every log call concatenates its parts with no separator, so Log("a", 1) prints "a1". Warnings go
 * to the console's warning level; errors and exceptions both go to its error level. Stop watches
 * are kept one per StopWatchType: StartWatch replaces any watch of that type, and PrintWatch
 * writes only for a type already started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace com.bribevex.Common
{
    /// <summary>
    /// The game's log: each call joins its parts into one line for the engine's console; stop
    /// watches time start-up steps.
    /// </summary>
    public class LogManager : Singleton<LogManager>
    {
        public enum StopWatchType
        {
            Default,
            UI,
        }

        /// <summary>
        /// Tracking points logged by LogDataInfo.
        /// </summary>
        public enum DaDianDefine
        {
            InitAfterHotUpdate_1,
        }

        public bool DebugLogInReleaseBuild;

        private readonly Dictionary<StopWatchType, Stopwatch> _watches = new Dictionary<StopWatchType, Stopwatch>();

        public static void Log(params object[] parts)
        {
            UnityEngine.Debug.Log(Join(parts));
        }

        public static void LogInfo(params object[] parts)
        {
            UnityEngine.Debug.Log(Join(parts));
        }

        public static void LogWarning(params object[] parts)
        {
            UnityEngine.Debug.LogWarning(Join(parts));
        }

        public static void LogError(params object[] parts)
        {
            UnityEngine.Debug.LogError(Join(parts));
        }

        public static void LogException(params object[] parts)
        {
            UnityEngine.Debug.LogError(Join(parts));
        }

        /// <summary>
        /// The point is appended by its enum name, giving "DataInfo InitAfterHotUpdate_1".
        /// </summary>
        public static void LogDataInfo(DaDianDefine point)
        {
            Log("DataInfo ", point);
        }

        public void StartWatch(StopWatchType type = StopWatchType.Default)
        {
            _watches[type] = Stopwatch.StartNew();
        }

        public void PrintWatch(string label)
        {
            PrintWatch(StopWatchType.Default, label);
        }

        public void PrintWatch(StopWatchType type, string label)
        {
            Stopwatch watch;
            if (_watches.TryGetValue(type, out watch))
            {
                // After 42 ms, PrintWatch("Load") logs "Load 42ms"; the watch keeps running.
                Log(label, " ", watch.ElapsedMilliseconds, "ms");
            }
        }

        private static string Join(object[] parts)
        {
            StringBuilder builder = new StringBuilder();
            foreach (object part in parts)
            {
                // StringBuilder.Append of a null part adds nothing, so null parts vanish from the
                // line.
                builder.Append(part);
            }
            return builder.ToString();
        }
    }
}
