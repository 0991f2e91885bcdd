// Stand-in for DOTween (plain, for running the game without Unity): the ease curves, from their textbook formulas.
using System;

namespace DG.Tweening
{
    internal static class Easing
    {
        /// <summary>
        /// Back eases always use this fixed overshoot here, while DOTween lets a tween set its own
        /// through the overshoot argument of SetEase, with this value as the default.
        /// </summary>
        private const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return (1f - (float)Math.Cos(t * Math.PI)) / 2f;
                case Ease.InQuad: return In(t, 2);
                case Ease.OutQuad: return Out(t, 2);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return In(t, 3);
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return In(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return In(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InBack: return Back(t);
                case Ease.OutBack: return 1f - Back(1f - t);
                case Ease.InOutBack: return t < 0.5f ? Back(2f * t, Overshoot * 1.525f) / 2f : 1f - Back(2f - 2f * t, Overshoot * 1.525f) / 2f;
                default: return t;
            }
        }

        private static float In(float t, int power) => (float)Math.Pow(t, power);

        private static float Out(float t, int power) => 1f - (float)Math.Pow(1f - t, power);

        private static float InOut(float t, int power) => t < 0.5f ? In(2f * t, power) / 2f : 1f - In(2f - 2f * t, power) / 2f;

        /// <summary>Pulls back below 0 before going to 1.</summary>
        private static float Back(float t, float s = Overshoot) => t * t * ((s + 1f) * t - s);
    }
}
