using System;
using System.IO;
using System.Linq;
using System.Reflection;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.UI;
using com.bribevex.Context.Game;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the Player does, on a save folder of its own; a restart keeps the folder.
    /// Each start first clears the engine and the game's singletons, as a new process would.
    /// </summary>
    internal sealed class GameSession
    {
        private static readonly Type[] SingletonTypes =
        {
            typeof(Singleton<>), typeof(UnitySingletonPersistent<>), typeof(SingletonMonoBehaviour<>),
        };

        public readonly string DataDir;

        private GameSession(string dataDir)
        {
            DataDir = dataDir;
        }

        public static GameSession Start()
        {
            return Start(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")));
        }

        public static GameSession Start(string dataDir)
        {
            Clear();
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = dataDir;
            Player.Program.BuildScene();
            EngineHost.RunFor(3f);
            return new GameSession(dataDir);
        }

        public GameSession Restart()
        {
            return Start(DataDir);
        }

        public void Wait(float seconds)
        {
            EngineHost.RunFor(seconds);
        }

        /// <summary>
        /// Clicks the object at the scene path and lets half a second pass.
        /// </summary>
        public void Click(string path)
        {
            GameObject target = EngineHost.FindByPath(path);
            if (target == null || !EngineHost.Click(target)) throw new InvalidOperationException("nothing to click at " + path);
            Wait(0.5f);
        }

        /// <summary>
        /// Opens a screen as a caller of OpenUISignal does and lets half a second pass.
        /// </summary>
        public static void Open(UIDefine.Name name, params object[] showParams)
        {
            Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new OpenUICommand.CommandParam { UIName = name, ShowParams = showParams });
            EngineHost.RunFor(0.5f);
        }

        public string Screen()
        {
            return Player.Program.Screen();
        }

        /// <summary>
        /// Clears the engine, the game's singletons and its list of started models.
        /// </summary>
        public static void Clear()
        {
            EngineHost.Reset();
            // The started models are kept in a static list; left over, they would handle events twice.
            ((System.Collections.IList)typeof(ContextUtils).GetField("s_ModelSingletons", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
            foreach (Type type in typeof(GameRoot).Assembly.GetTypes().Concat(typeof(Singleton<>).Assembly.GetTypes()).ToArray())
            {
                if (!type.IsClass || type.IsGenericTypeDefinition || type.ContainsGenericParameters) continue;
                foreach (Type definition in SingletonTypes)
                {
                    Type closed;
                    try { closed = definition.MakeGenericType(type); }
                    catch (ArgumentException) { continue; }
                    FieldInfo field = closed.GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static);
                    field?.SetValue(null, null);
                }
            }
        }
    }
}
