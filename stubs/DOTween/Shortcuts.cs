// Stand-in for DOTween (plain, for running the game without Unity): the DO... shortcuts on engine objects and the value plans behind them.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Transform ----

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Tweens.Vec3(t, () => t.position, v => t.position = v, endValue, duration, snapping);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            Tweens.Vec3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);

        /// <summary>Moves the local y only; x and z stay as they are.</summary>
        public static TweenerCore<float, float, FloatOptions> DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            Tweens.Float(t, () => t.localPosition.y, y => { var p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration, snapping);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, Vector3 endValue, float duration) =>
            Tweens.Vec3(t, () => t.localScale, v => t.localScale = v, endValue, duration, false);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(Vector3.one * endValue, duration);

        /// <summary>Turns the euler angles the short way round to the end value.</summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform t, Vector3 endValue, float duration) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, (s, e, rel) =>
            {
                var to = rel ? s + e : e;
                var turn = new Vector3(Tweens.ShortTurn(s.x, to.x), Tweens.ShortTurn(s.y, to.y), Tweens.ShortTurn(s.z, to.z));
                return k => s + turn * k;
            }).Run();

        /// <summary>Moves along the waypoints from the current position, straight or on a Catmull-Rom curve.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null) =>
            new TweenerCore<Vector3, Vector3[], PathOptions>(t, () => t.position, v => t.position = v, path, duration, (s, waypoints, rel) =>
            {
                // The pathMode, resolution and gizmoColor arguments are ignored in this stub; in
                // DOTween pathMode orients the target along the path and resolution sets how
                // finely curved paths are sampled.
                var points = new Vector3[waypoints.Length + 1];
                points[0] = s;
                for (int i = 0; i < waypoints.Length; i++)
                {
                    points[i + 1] = rel ? s + waypoints[i] : waypoints[i];
                }
                return k => Tweens.PathPoint(points, pathType == PathType.CatmullRom, k);
            }).Run();

        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false) =>
            Tweens.Punch(t, () => t.localPosition, v => t.localPosition = v, punch, duration, vibrato, elasticity, snapping);

        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f) =>
            Tweens.Punch(t, () => t.localEulerAngles, v => t.localEulerAngles = v, punch, duration, vibrato, elasticity, false);

        /// <summary>
        /// The randomness argument is ignored here, and each axis takes its own random offset; in
        /// DOTween randomness, from 0 to 180, bounds how far the shake direction is randomised,
        /// with 0 shaking along a single direction.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f,
            bool snapping = false, bool fadeOut = true) =>
            Tweens.Shake(t, () => t.localPosition, v => t.localPosition = v, Vector3.one * strength, duration, vibrato, fadeOut, snapping);

        // ---- RectTransform ----

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            Tweens.Vec2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, snapping);

        /// <summary>Moves the anchored y only.</summary>
        public static TweenerCore<float, float, FloatOptions> DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) =>
            Tweens.Float(t, () => t.anchoredPosition.y, y => { var p = t.anchoredPosition; p.y = y; t.anchoredPosition = p; }, endValue, duration, snapping);

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) =>
            Tweens.Vec2(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, snapping);

        public static Tweener DOPunchAnchorPos(this RectTransform t, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false) =>
            Tweens.Punch(t, () => t.anchoredPosition, v => t.anchoredPosition = v, punch, duration, vibrato, elasticity, snapping);

        // ---- colours ----

        /// <summary>Fades the alpha only.</summary>
        public static TweenerCore<float, float, FloatOptions> DOFade(this Graphic target, float endValue, float duration) =>
            Tweens.Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, false);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Graphic target, Color endValue, float duration) =>
            Tweens.Value<Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration, Tweens.LerpColor, (a, b) => a + b);

        public static TweenerCore<float, float, FloatOptions> DOFade(this SpriteRenderer target, float endValue, float duration) =>
            Tweens.Float(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; }, endValue, duration, false);

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            Tweens.Value<Color, ColorOptions>(target, () => target.color, c => target.color = c, endValue, duration, Tweens.LerpColor, (a, b) => a + b);

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration) =>
            Tweens.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration, false);

        // ---- killing ----

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);
    }

    /// <summary>Builds tweeners: the value plans of each kind of tween.</summary>
    internal static class Tweens
    {
        /// <summary>
        /// The fixed seed makes the shake offsets come out the same from run to run in this stub,
        /// unlike DOTween, whose shakes draw on Unity's random generator.
        /// </summary>
        private static readonly System.Random Shakes = new System.Random(12345);

        internal static T Run<T>(this T tween) where T : Tween => TweenManager.Add(tween);

        internal static TweenerCore<T, T, TOptions> Value<T, TOptions>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add) where TOptions : struct =>
            new TweenerCore<T, T, TOptions>(target, getter, setter, endValue, duration, (s, e, rel) =>
            {
                var to = rel ? add(s, e) : e;
                return k => lerp(s, to, k);
            }).Run();

        internal static TweenerCore<float, float, FloatOptions> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue,
            float duration, bool snapping) =>
            Value<float, FloatOptions>(target, getter, snapping ? v => setter((float)Math.Round(v)) : setter, endValue, duration,
                (a, b, k) => a + (b - a) * k, (a, b) => a + b);

        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vec3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter,
            Vector3 endValue, float duration, bool snapping) =>
            Value<Vector3, VectorOptions>(target, getter, snapping ? v => setter(Snap(v)) : setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);

        internal static TweenerCore<Vector2, Vector2, VectorOptions> Vec2(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter,
            Vector2 endValue, float duration, bool snapping) =>
            Value<Vector2, VectorOptions>(target, getter, snapping ? v => setter(Snap(v)) : setter, endValue, duration,
                Vector2.LerpUnclamped, (a, b) => a + b);

        /// <summary>Swings about the start, first towards the punch, dying out by the end (elasticity scales the swings back).</summary>
        internal static Tweener Punch(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration,
            int vibrato, float elasticity, bool snapping) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, snapping ? v => setter(Snap(v)) : setter, punch, duration, (s, p, rel) => k =>
            {
                float swing = Mathf.Sin(k * Mathf.PI * Math.Max(1, vibrato)) * (1f - k);
                return s + p * (swing < 0f ? swing * elasticity : swing);
            }).Run();

        /// <summary>Jumps between random offsets up to the strength, fading out if asked, and comes back to the start.</summary>
        internal static Tweener Shake(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 strength, float duration,
            int vibrato, bool fadeOut, bool snapping) =>
            new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, snapping ? v => setter(Snap(v)) : setter, strength, duration, (s, power, rel) =>
            {
                int steps = Math.Max(2, (int)(vibrato * duration));
                var offsets = new Vector3[steps + 1];
                for (int i = 1; i < steps; i++)
                {
                    float fade = fadeOut ? 1f - (float)i / steps : 1f;
                    offsets[i] = new Vector3(Random11() * power.x, Random11() * power.y, Random11() * power.z) * fade;
                }
                return k =>
                {
                    float at = Mathf.Clamp01(k) * steps;
                    int i = Math.Min((int)at, steps - 1);
                    return s + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], at - i);
                };
            }).Run();

        /// <summary>The point at a ratio of the way along the points, spread by the length of each leg.</summary>
        internal static Vector3 PathPoint(Vector3[] p, bool curved, float k)
        {
            int legs = p.Length - 1;
            if (legs < 1)
            {
                return p[0];
            }
            float total = 0f;
            for (int i = 0; i < legs; i++)
            {
                total += Vector3.Distance(p[i], p[i + 1]);
            }
            float left = Mathf.Clamp01(k) * total;
            int leg = 0;
            for (; leg < legs - 1; leg++)
            {
                float length = Vector3.Distance(p[leg], p[leg + 1]);
                if (left <= length)
                {
                    break;
                }
                left -= length;
            }
            float legLength = Vector3.Distance(p[leg], p[leg + 1]);
            float u = legLength > 0f ? Mathf.Clamp01(left / legLength) : 1f;
            if (!curved)
            {
                return Vector3.LerpUnclamped(p[leg], p[leg + 1], u);
            }
            var p1 = p[leg];
            var p2 = p[leg + 1];
            var p0 = leg > 0 ? p[leg - 1] : p1 * 2f - p2;
            var p3 = leg + 2 < p.Length ? p[leg + 2] : p2 * 2f - p1;
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
        }

        /// <summary>The turn in degrees from one angle to another the short way round, -180..180.</summary>
        internal static float ShortTurn(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;

        internal static Color LerpColor(Color a, Color b, float k) =>
            new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);

        private static Vector3 Snap(Vector3 v) => new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));

        private static Vector2 Snap(Vector2 v) => new Vector2(Mathf.Round(v.x), Mathf.Round(v.y));

        private static float Random11() => (float)(Shakes.NextDouble() * 2.0 - 1.0);
    }
}
