// Stand-in for DOTween (plain, for running the game without Unity): the settings and control methods chained on tweens.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween => t.SetLoops(loops, t.loopType);

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = Mathf.Max(0f, delay);
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        /// <summary>The end value is added to the start value.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.isRelative = isRelative;
            return t;
        }

        /// <summary>An independent tween runs on unscaled time.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>Turns the tween round: the target goes to the given value at once and tweens back to where it was.</summary>
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener
        {
            t.StartFrom(isRelative);
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStepComplete = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t.DoKill(complete);

        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = t.active;
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.playing = false;
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            t.backwards = false;
            t.playing = t.active && !t.complete;
        }

        public static void PlayBackwards(this Tween t)
        {
            t.backwards = true;
            t.complete = false;
            t.playing = t.active && t.time > 0f;
        }

        /// <summary>
        /// The includeDelay argument is ignored in this stub, whereas in DOTween passing false
        /// makes the restart skip the tween's delay.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true) => t.GoToStart(true);

        /// <summary>
        /// The includeDelay argument is ignored in this stub, whereas in DOTween passing false
        /// rewinds to the point after the delay.
        /// </summary>
        public static void Rewind(this Tween t, bool includeDelay = true) => t.GoToStart(false);

        /// <summary>Sends the tween to its end (not for endless loops), raising OnComplete.</summary>
        public static void Complete(this Tween t)
        {
            if (!t.active || t.loops < 0 || t.parent != null)
            {
                return;
            }
            t.Goto(t.FullDuration);
            if (t.autoKill)
            {
                t.DoKill(false);
            }
            else
            {
                t.playing = false;
            }
        }

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t.active && t.playing;

        public static bool IsComplete(this Tween t) => t.complete;

        /// <summary>For a coroutine: waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitWhile(() => t.active && !t.complete);
    }
}
