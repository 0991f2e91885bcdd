// Stand-in for the Unity host (plain): builds what the game's scene holds, runs the frame loop at
// 30 frames a second of game time and reads commands from standard input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game3D;
using com.bribevex.Context.UI;
using UnityEngine;
using static com.bribevex.Context.UI.OpenUICommand;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// Each frame advances a fixed 1/30 of a second of game time, whereas a Unity player
        /// advances by the real time each frame took.
        /// </summary>
        private const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            int dataIndex = Array.IndexOf(args, "--data");
            string dataDir = dataIndex >= 0 && dataIndex + 1 < args.Length ? args[dataIndex + 1] : "save";
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = Path.GetFullPath(dataDir);

            BuildScene();
            EngineHost.RunFor(3f, FrameTime);
            Console.WriteLine("ready");

            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                try
                {
                    if (!Run(words)) break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            EngineHost.SendApplicationMessage("OnApplicationQuit", false);
            PlayerPrefs.Save();
            return 0;
        }

        /// <summary>
        /// What the scene holds: the main camera, the UI canvas, the block puzzle's GameController
        /// with its layers, and GameRoot, which starts the game.
        /// </summary>
        public static void BuildScene()
        {
            GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
            Camera camera = cameraObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 9.6f;
            cameraObject.transform.position = new Vector3(0, 0, -10);

            GameObject canvas = new GameObject("UIRoot") { tag = Tag.UIRoot.ToString() };
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();

            GameObject board = new GameObject("GameController");
            Transform root = Child(board.transform, "Root");
            Child(board.transform, "Mask").gameObject.SetActive(false);
            Child(board.transform, "GodMask").gameObject.SetActive(false);
            Child(board.transform, "Bg").gameObject.AddComponent<SpriteRenderer>();
            GameController controller = board.AddComponent<GameController>();
            controller.root = root;
            controller.BricksLayer = Child(root, "Bricks");
            controller.BubblesLayer = Child(root, "Bubbles");
            controller.FramesLayer = Child(root, "Frames");
            controller.EffectsLayer = Child(root, "Effects");
            // The pieces' prefab is not shipped; its placeholder gets the scale the game sizes the pieces' colliders by.
            Resources.Load<GameObject>("Prefabs/Game3D/Element").transform.localScale = Vector3.one * Utils.BrickScale;

            new GameObject("GameRoot").AddComponent<GameRoot>();
        }

        private static Transform Child(Transform parent, string name)
        {
            Transform child = new GameObject(name).transform;
            child.SetParent(parent, false);
            return child;
        }

        private static bool Run(string[] words)
        {
            switch (words[0])
            {
                case "wait":
                    EngineHost.RunFor(float.Parse(words[1], CultureInfo.InvariantCulture), FrameTime);
                    return true;
                case "click":
                    GameObject target = EngineHost.FindByPath(string.Join(" ", words.Skip(1)));
                    if (target == null || !EngineHost.Click(target)) Console.WriteLine("nothing to click at " + string.Join(" ", words.Skip(1)));
                    break;
                case "tap":
                    Vector3 point = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    EngineHost.SetPointer(point, true);
                    EngineHost.RunFrame(FrameTime);
                    EngineHost.SetPointer(point, false);
                    break;
                case "key":
                    EngineHost.PressKey(KeyCode.Escape);
                    break;
                case "open":
                    Singleton<UISignalManager>.Instance.OpenUISignal.Dispatch(new CommandParam
                    {
                        UIName = (UIDefine.Name)Enum.Parse(typeof(UIDefine.Name), words[1]),
                        ShowParams = words.Skip(2).Select(Param).ToArray(),
                    });
                    break;
                case "screen":
                    Console.Write(Screen());
                    return true;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("commands: wait SECONDS | click PATH | tap X Y | key escape | open SCREEN [params] | screen | quit");
                    return true;
            }
            EngineHost.RunFor(0.5f, FrameTime);
            return true;
        }

        /// <summary>
        /// A whole number is an int, one with a point a float ("50.0"), anything else a word.
        /// </summary>
        private static object Param(string word)
        {
            int number;
            float real;
            if (int.TryParse(word, out number)) return number;
            return word.Contains('.') && float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out real) ? (object)real : word;
        }

        /// <summary>
        /// The open screens with their texts, then the board's pieces.
        /// </summary>
        public static string Screen()
        {
            return string.Join("\n", EngineHost.DescribeScene().Split('\n')
                .Where(l => l.StartsWith("UIRoot/") && (l.Contains("text=") || l.Split('/').Length == 2)
                            || l.StartsWith("GameController/Root/") && l.Contains("sprite=") && !l.EndsWith("sprite=")
                            || l.StartsWith("GameController/Root/Bricks/") && l.Split('/').Length == 5)) + "\n";
        }
    }
}
