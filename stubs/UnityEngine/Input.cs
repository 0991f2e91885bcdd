// Stand-in for UnityEngine (plain, for running the game without Unity): Input (mouse, touch, keys), fed by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
    }

    public static class Input
    {
        // What the host asked for the next frame, and what this frame shows.
        private static Vector3 _nextPointer;
        private static bool _nextDown;
        private static readonly HashSet<KeyCode> NextKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> FrameKeys = new HashSet<KeyCode>();
        private static bool _down, _wasDown;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => _down || _wasDown ? 1 : 0;

        public static bool GetMouseButton(int button) => button == 0 && _down;
        public static bool GetMouseButtonDown(int button) => button == 0 && _down && !_wasDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && !_down && _wasDown;

        /// <summary>The one touch (the pointer); asked for with no touch, it still answers finger 0.</summary>
        public static Touch GetTouch(int index) => new Touch { fingerId = 0, position = mousePosition };

        public static bool GetKeyDown(KeyCode key) => FrameKeys.Contains(key);

        internal static void SetPointer(Vector3 screenPosition, bool down)
        {
            _nextPointer = screenPosition;
            _nextDown = down;
        }

        internal static void PressKey(KeyCode key) => NextKeys.Add(key);

        /// <summary>Takes the host's pointer and keys into this frame.</summary>
        internal static void BeginFrame()
        {
            _wasDown = _down;
            _down = _nextDown;
            mousePosition = _nextPointer;
            FrameKeys.Clear();
            FrameKeys.UnionWith(NextKeys);
            NextKeys.Clear();
        }

        internal static void Reset()
        {
            _nextPointer = mousePosition = Vector3.zero;
            _nextDown = _down = _wasDown = false;
            NextKeys.Clear();
            FrameKeys.Clear();
        }
    }
}
