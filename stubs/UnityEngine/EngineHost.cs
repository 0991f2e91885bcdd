// Stand-in for UnityEngine (plain, for running the game without Unity): EngineHost, the host's handle on the stand-in (not a Unity API).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>Runs frames, feeds input, delivers clicks and prints the scene, for the Player and the tests.</summary>
    public static class EngineHost
    {
        private static string _resourcesRoot;
        private static float _fixedTime;

        /// <summary>Called once a frame, after the coroutines and before LateUpdate, with the frame's deltaTime (tweens, skeletons).</summary>
        public static event Action<float> FrameTick;

        /// <summary>Called by Reset, after the scene is cleared, for other stand-ins to drop their state.</summary>
        public static event Action Resetting;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by the game's messages, coroutines and listeners (Unity logs them and goes on).</summary>
        public static List<Exception> Exceptions { get; } = new List<Exception>();

        /// <summary>The folder that Resources loads from; by default the first Assets/Resources found up from the current or the app's folder.</summary>
        public static string ResourcesRoot
        {
            get => _resourcesRoot ?? (_resourcesRoot = FindResourcesRoot(Directory.GetCurrentDirectory()) ?? FindResourcesRoot(AppContext.BaseDirectory));
            set => _resourcesRoot = value;
        }

        private static string FindResourcesRoot(string start)
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                var candidate = Path.Combine(dir.FullName, "Assets", "Resources");
                if (Directory.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        /// <summary>Destroys every object at once and clears the engine's statics (time, input, prefs cache, random, loaded assets).</summary>
        public static void Reset()
        {
            World.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Random.Reset();
            Resources.Reset();
            Physics2D.Reset();
            EventSystem.Reset();
            SceneManagement.SceneManager.Reset();
            _fixedTime = 0f;
            QuitRequested = false;
            Exceptions.Clear();
            Resetting?.Invoke();
        }

        /// <summary>
        /// One frame: time, input, Start where due, FixedUpdate (with trigger checks) per fixed step, Update, Invoke timers,
        /// coroutines, FrameTick, LateUpdate, end-of-frame coroutines, then the destroys that are due.
        /// </summary>
        public static void RunFrame(float dt = 1f / 30f)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            World.RunStarts();
            _fixedTime += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            Time.SetDelta(Time.fixedDeltaTime);
            for (int steps = 0; _fixedTime >= Time.fixedDeltaTime && steps < 10; steps++)
            {
                _fixedTime -= Time.fixedDeltaTime;
                World.RunMessage("FixedUpdate");
                Physics2D.Step();
            }
            Time.SetDelta(frameDelta);
            World.RunStarts();
            World.RunMessage("Update");
            World.RunInvokes();
            Coroutines.Step(false);
            if (FrameTick != null)
            {
                foreach (Action<float> tick in FrameTick.GetInvocationList())
                {
                    try
                    {
                        tick(frameDelta);
                    }
                    catch (Exception e)
                    {
                        World.Report(e);
                    }
                }
            }
            World.RunMessage("LateUpdate");
            Coroutines.Step(true);
            World.FlushDestroys();
        }

        /// <summary>Runs frames of dt until the given seconds of game time have passed.</summary>
        public static void RunFor(float seconds, float dt = 1f / 30f)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
            for (int i = 0; i < frames; i++)
            {
                RunFrame(dt);
            }
        }

        /// <summary>The pointer (mouse or one touch) as the next frame sees it.</summary>
        public static void SetPointer(Vector3 screenPos, bool down) => Input.SetPointer(screenPos, down);

        /// <summary>The key is down in the next frame only.</summary>
        public static void PressKey(KeyCode key) => Input.PressKey(key);

        /// <summary>
        /// Delivers pointer down, up and click to an active object, each to the nearest object up from it that handles it
        /// (IPointerDownHandler/IPointerUpHandler/IPointerClickHandler, which Button and Toggle are), like Unity's bubbling.
        /// False when the object is inactive, sits under a CanvasGroup that does not block raycasts (Unity's raycaster
        /// skips it), or nothing handled the click.
        /// </summary>
        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy)
            {
                return false;
            }
            for (var t = go.transform; t != null; t = t.parent)
            {
                foreach (var c in t.gameObject.Components)
                {
                    if (c is CanvasGroup group && group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                }
            }
            var pos = (Vector2)go.transform.position;
            var data = new PointerEventData(EventSystem.current)
            {
                position = pos,
                pressPosition = pos,
                pointerEnter = go,
                button = PointerEventData.InputButton.Left,
            };
            EventSystem.PointerOverUI = true;
            try
            {
                var downTarget = Deliver<IPointerDownHandler>(go, h => h.OnPointerDown(data));
                var clickTarget = FindHandler<IPointerClickHandler>(go);
                data.pointerPress = downTarget ?? clickTarget;
                if (data.pointerPress != null)
                {
                    Deliver<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                }
                if (clickTarget != null && (downTarget == null || downTarget == clickTarget))
                {
                    Deliver<IPointerClickHandler>(clickTarget, h => h.OnPointerClick(data));
                    return true;
                }
                return downTarget != null;
            }
            finally
            {
                EventSystem.PointerOverUI = false;
            }
        }

        private static GameObject FindHandler<T>(GameObject go) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
            {
                foreach (var c in t.gameObject.Components)
                {
                    if (c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        private static GameObject Deliver<T>(GameObject go, Action<T> call) where T : class
        {
            var target = FindHandler<T>(go);
            if (target == null)
            {
                return null;
            }
            foreach (var c in target.Components.ToArray())
            {
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled))
                {
                    try
                    {
                        call(handler);
                    }
                    catch (Exception e)
                    {
                        World.Report(e);
                    }
                }
            }
            return target;
        }

        /// <summary>The object at a path of names from a root object, e.g. "UIRoot/IdiomMainUI/Top/Gold"; active ones are preferred.</summary>
        public static GameObject FindByPath(string scenePath) => World.FindByPath(scenePath.Trim('/'));

        /// <summary>One line for each active object: its path, then its Text's text and its Image/SpriteRenderer sprite name when present.</summary>
        public static string DescribeScene()
        {
            var sb = new StringBuilder();
            foreach (var root in World.Roots.ToArray())
            {
                Describe(root.transform, root.name, sb);
            }
            return sb.ToString();
        }

        private static void Describe(Transform t, string path, StringBuilder sb)
        {
            var go = t.gameObject;
            if (!go.activeSelf)
            {
                return;
            }
            sb.Append(path);
            if (go.GetComponentHere(typeof(Text)) is Text text)
            {
                sb.Append("  text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
            }
            var sprite = (go.GetComponentHere(typeof(Image)) as Image)?.sprite ?? (go.GetComponentHere(typeof(SpriteRenderer)) as SpriteRenderer)?.sprite;
            if (sprite != null)
            {
                sb.Append("  sprite=").Append(sprite.name);
            }
            sb.Append('\n');
            foreach (var child in t.Children)
            {
                Describe(child, path + "/" + child.name, sb);
            }
        }

        /// <summary>Sends an application message (OnApplicationPause, OnApplicationFocus, OnApplicationQuit) to every active behaviour.</summary>
        public static void SendApplicationMessage(string name, bool arg) => World.SendToAll(name, arg);
    }
}
