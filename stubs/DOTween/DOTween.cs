// Stand-in for DOTween (plain, for running the game without Unity): the DOTween entry point, its enums and the tween manager driven by the engine's frame tick.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InSine, OutSine, InOutSine,
        InQuad, OutQuad, InOutQuad,
        InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint,
        InBack, OutBack, InOutBack,
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public enum PathType
    {
        Linear,
        CatmullRom,
    }

    /// <summary>How a path tween orients its target; accepted, the target is not turned.</summary>
    public enum PathMode
    {
        Ignore,
        Full3D,
        TopDown2D,
        Sidescroller2D,
    }

    public static class DOTween
    {
        /// <summary>The ease of tweeners that set none (sequences default to Linear).</summary>
        internal const Ease DefaultEase = Ease.OutQuad;

        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Tweens.Value<float, FloatOptions>(null, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k, (a, b) => a + b);

        /// <summary>Kills every running tween whose target or id is <paramref name="targetOrId"/>; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false) =>
            TweenManager.KillWhere(t => Equals(t.target, targetOrId) || Equals(t.id, targetOrId), complete);

        public static int KillAll(bool complete = false) => TweenManager.KillWhere(t => true, complete);
    }

    /// <summary>Runs the root tweens (those not inside a sequence) once a frame; the engine's Reset drops them all.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> Running = new List<Tween>();

        static TweenManager()
        {
            EngineHost.FrameTick += Update;
            EngineHost.Resetting += () =>
            {
                Running.ForEach(t => t.active = false);
                Running.Clear();
            };
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            Running.Add(tween);
            return tween;
        }

        internal static int KillWhere(Predicate<Tween> match, bool complete)
        {
            int count = 0;
            foreach (var t in Running.ToArray())
            {
                if (t.active && t.parent == null && match(t))
                {
                    t.DoKill(complete);
                    count++;
                }
            }
            return count;
        }

        /// <summary>A tween whose update throws is dropped; the others still run, then the first failure goes on to the engine.</summary>
        private static void Update(float deltaTime)
        {
            Exception failure = null;
            foreach (var t in Running.ToArray())
            {
                if (!t.active || t.parent != null || !t.playing)
                {
                    continue;
                }
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.DoKill(false);
                    continue;
                }
                try
                {
                    t.Advance((t.isIndependentUpdate ? Time.unscaledDeltaTime : deltaTime) * t.timeScale);
                }
                catch (Exception e)
                {
                    failure = failure ?? e;
                    t.active = t.playing = false;
                }
            }
            Running.RemoveAll(t => !t.active || t.parent != null);
            if (failure != null)
            {
                ExceptionDispatchInfo.Capture(failure).Throw();
            }
        }
    }
}
