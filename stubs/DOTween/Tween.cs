// Stand-in for DOTween (plain, for running the game without Unity): Tween, Tweener and Sequence, a timeline of delay, loops and ease evaluated at a time.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public object id;
        public object target;
        public float timeScale = 1f;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.Unset;
        internal bool autoKill = true;
        internal bool isRelative;
        internal bool isIndependentUpdate;
        internal Sequence parent;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal bool active = true;
        internal bool playing = true;
        internal bool backwards;
        internal bool started;
        internal bool complete;
        internal float time;
        private int stepsDone;
        private bool rewound;

        /// <summary>Delay plus every loop; infinite for endless loops.</summary>
        internal float FullDuration => loops < 0 ? float.PositiveInfinity : delay + duration * loops;

        /// <summary>Reads the start values (or readies the children) when the tween first plays.</summary>
        internal abstract void Begin();

        /// <summary>Sets the target at a ratio 0..1 of one loop (already turned for yoyo loops).</summary>
        internal abstract void Evaluate(float ratio, int loop);

        internal void Advance(float step)
        {
            if (backwards)
            {
                Goto(time - step);
                // Reaching the start while playing backwards only pauses the tween here; this stub
                // has no OnRewind callback, which DOTween raises at that point.
                if (time <= 0f)
                {
                    playing = false;
                }
                return;
            }
            Goto(time + step);
            if (complete)
            {
                if (autoKill && parent == null)
                {
                    DoKill(false);
                }
                else
                {
                    playing = false;
                }
            }
        }

        /// <summary>Moves the tween to a time (delay included), raising its callbacks on the way.</summary>
        internal void Goto(float to)
        {
            to = Math.Max(0f, Math.Min(to, FullDuration));
            if (!active || started && to == time && !rewound)
            {
                return;
            }
            time = to;
            rewound = false;
            if (!started)
            {
                if (to < delay)
                {
                    return;
                }
                started = true;
                Begin();
                onStart?.Invoke();
                if (!active)
                {
                    return;
                }
            }
            float t = Math.Max(0f, to - delay);
            bool end = to >= FullDuration;
            int loop = end ? Math.Max(0, loops - 1) : duration > 0f ? (int)(t / duration) : 0;
            float ratio = end || duration <= 0f ? 1f : (t - loop * duration) / duration;
            Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - ratio : ratio, loop);
            if (!active)
            {
                return;
            }
            onUpdate?.Invoke();
            int steps = end ? loops : duration > 0f ? (int)(t / duration) : 0;
            for (; stepsDone < steps && active; stepsDone++)
            {
                onStepComplete?.Invoke();
            }
            if (end && !complete && active)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }

        /// <summary>Back to the start of the timeline; start values already read are kept.</summary>
        internal virtual void ResetState()
        {
            time = 0f;
            stepsDone = 0;
            complete = false;
            rewound = true;
        }

        internal void GoToStart(bool andPlay)
        {
            if (!active)
            {
                return;
            }
            ResetState();
            backwards = false;
            playing = andPlay;
            if (started)
            {
                Evaluate(0f, 0);
            }
        }

        internal void DoKill(bool andComplete)
        {
            if (!active)
            {
                return;
            }
            if (andComplete && loops >= 0)
            {
                Goto(FullDuration);
            }
            active = false;
            playing = false;
            (this as Sequence)?.KillChildren();
            onKill?.Invoke();
        }
    }

    /// <summary>A tween of one value of its target.</summary>
    public abstract class Tweener : Tween
    {
        internal bool isFrom;
        private bool captured;

        /// <summary>Reads the start value and fixes the value at each eased ratio.</summary>
        internal abstract void Capture();

        internal abstract void Apply(float eased);

        internal override void Begin()
        {
            if (!captured)
            {
                captured = true;
                Capture();
            }
        }

        internal void StartFrom(bool relative)
        {
            isFrom = true;
            isRelative = relative;
            captured = false;
            Begin();
            Apply(1f);
        }

        internal override void Evaluate(float ratio, int loop)
        {
            // A destroyed Unity target makes this stub skip the update and leave the tween alive,
            // while DOTween in safe mode kills a tween whose target has been destroyed.
            if (target is UnityEngine.Object o && o == null)
            {
                return;
            }
            float eased = Easing.Evaluate(ease == Ease.Unset ? DOTween.DefaultEase : ease, ratio);
            Apply(isFrom ? 1f - eased : eased);
        }
    }

    /// <summary>Tweens, callbacks and intervals laid on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal float At;
            internal Tween Tween;
            internal TweenCallback Callback;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastStart;
        private float lastPos = -1f;
        private int lastLoop;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t) => Add(duration, t, null);

        public Sequence Join(Tween t) => Add(lastStart, t, null);

        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);

        public Sequence Prepend(Tween t)
        {
            Shift(Nested(t).FullDuration);
            return Add(0f, t, null);
        }

        public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);

        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Add(atPosition, null, callback);

        public Sequence AppendInterval(float interval)
        {
            lastStart = duration;
            duration += interval;
            return this;
        }

        private Sequence Add(float at, Tween t, TweenCallback callback)
        {
            if (t != null)
            {
                Nested(t).parent = this;
                duration = Math.Max(duration, at + t.FullDuration);
            }
            duration = Math.Max(duration, at);
            int index = items.FindLastIndex(i => i.At <= at) + 1;
            items.Insert(index, new Item { At = at, Tween = t, Callback = callback });
            lastStart = at;
            return this;
        }

        /// <summary>A nested tween has no endless loops and is run by this sequence only.</summary>
        private static Tween Nested(Tween t)
        {
            if (t.loops < 0)
            {
                t.loops = 1;
            }
            return t;
        }

        private void Shift(float by)
        {
            foreach (var i in items)
            {
                i.At += by;
            }
            duration += by;
        }

        internal override void Begin()
        {
        }

        internal override void Evaluate(float ratio, int loop)
        {
            float pos = Easing.Evaluate(ease == Ease.Unset ? Ease.Linear : ease, ratio) * duration;
            if (loop != lastLoop)
            {
                // Finish the old loop where it ends, then carry on in the new one.
                MoveTo(loopType == LoopType.Yoyo && lastLoop % 2 == 1 ? 0f : duration);
                if (loopType == LoopType.Restart)
                {
                    ResetChildren();
                }
                lastLoop = loop;
            }
            MoveTo(pos);
        }

        private void MoveTo(float pos)
        {
            float from = lastPos;
            lastPos = pos;
            bool forward = pos >= from;
            for (int n = 0; n < items.Count && active; n++)
            {
                var item = items[forward ? n : items.Count - 1 - n];
                if (item.Callback != null)
                {
                    if (forward ? from < item.At && item.At <= pos : pos < item.At && item.At <= from)
                    {
                        item.Callback();
                    }
                }
                else if (item.Tween.active && (pos >= item.At || item.Tween.started))
                {
                    item.Tween.Goto(pos - item.At);
                }
            }
        }

        private void ResetChildren()
        {
            lastPos = -1f;
            foreach (var i in items)
            {
                i.Tween?.ResetState();
            }
        }

        internal override void ResetState()
        {
            base.ResetState();
            lastLoop = 0;
            ResetChildren();
        }

        internal void KillChildren()
        {
            foreach (var i in items)
            {
                i.Tween?.DoKill(false);
            }
        }
    }
}
