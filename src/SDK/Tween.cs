using System;
using com.bribevex.Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace com.bribevex.SDK
{
    /// <summary>
    /// What a Tween moves on its object.
    /// </summary>
    public enum ActingType
    {
        /// <summary>Nothing moves; the tween only takes its time and then stops.</summary>
        None,
        /// <summary>The local position.</summary>
        Position,
        /// <summary>The anchored position of a UI rect (x, y).</summary>
        RectPosition,
        /// <summary>The local scale.</summary>
        Scale,
        /// <summary>The local euler angles.</summary>
        Rotation,
        /// <summary>The alpha (x) of the object's CanvasGroup.</summary>
        Alpha,
    }

    /// <summary>
    /// A tween set up on a UI object: it moves the value its ActingType names from TweenData.From
    /// to TweenData.To (or back, reversed) over TweenData.Time after TweenData.Delay, through
    /// DOTween, and invokes OnStop when it gets there.
    /// </summary>
    public class Tween : MonoBehaviour
    {
        [Serializable]
        public class Data
        {
            public float Time = 0.3f;
            public float Delay;
            public Vector4 From;
            public Vector4 To;
            public Ease Ease = Ease.Linear;
        }

        public ActingType ActingType;
        public Data TweenData = new Data();

        private UnityEvent _onStop;
        private DG.Tweening.Tween _acting;

        /// <summary>Invoked each time the tween reaches its end (not when killed).</summary>
        public UnityEvent OnStop
        {
            get { return _onStop ?? (_onStop = new UnityEvent()); }
            set { _onStop = value; }
        }

        public float TotalTime
        {
            get { return TweenData.Delay + TweenData.Time; }
        }

        public bool IsActing
        {
            get { return _acting != null; }
        }

        public void PerformActing()
        {
            Act(TweenData.From, TweenData.To);
        }

        public void PerformReverseActing()
        {
            Act(TweenData.To, TweenData.From);
        }

        /// <summary>Stops where it is, without OnStop.</summary>
        public void KillActing()
        {
            if (_acting != null)
            {
                var acting = _acting;
                _acting = null;
                acting.Kill();
            }
        }

        private void Act(Vector4 from, Vector4 to)
        {
            KillActing();
            Apply(from);
            float progress = 0f;
            _acting = DOTween.To(() => progress, x =>
                {
                    progress = x;
                    Apply(Vector4.LerpUnclamped(from, to, x));
                }, 1f, TweenData.Time)
                .SetDelay(TweenData.Delay).SetEase(TweenData.Ease).SetTarget(this).OnComplete(Stop);
        }

        private void Stop()
        {
            _acting = null;
            if (_onStop != null)
            {
                _onStop.Invoke();
            }
        }

        private void Apply(Vector4 value)
        {
            switch (ActingType)
            {
                case ActingType.Position:
                    transform.localPosition = value;
                    break;
                case ActingType.RectPosition:
                    ((RectTransform)transform).anchoredPosition = value;
                    break;
                case ActingType.Scale:
                    transform.localScale = value;
                    break;
                case ActingType.Rotation:
                    transform.localEulerAngles = value;
                    break;
                case ActingType.Alpha:
                    gameObject.TouchComponent<CanvasGroup>().alpha = value.x;
                    break;
            }
        }
    }
}
