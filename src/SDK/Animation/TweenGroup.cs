using UnityEngine;

namespace com.bribevex.SDK.Animation
{
    /// <summary>
    /// Plays the Tweens under its object together, as one of a view's animations.
    /// </summary>
    public class TweenGroup : MonoBehaviour
    {
        public UIActorGroupType UiActorGroupType;

        /// <summary>The time the longest of its tweens takes.</summary>
        public float TimeInSeconds
        {
            get
            {
                var time = 0f;
                foreach (var tween in GetComponentsInChildren<Tween>(true))
                {
                    time = Mathf.Max(time, tween.TotalTime);
                }
                return time;
            }
        }

        public void Play(bool isReverse = false)
        {
            foreach (var tween in GetComponentsInChildren<Tween>(true))
            {
                if (isReverse)
                {
                    tween.PerformReverseActing();
                }
                else
                {
                    tween.PerformActing();
                }
            }
        }

        public void StopPlay()
        {
            foreach (var tween in GetComponentsInChildren<Tween>(true))
            {
                tween.KillActing();
            }
        }
    }
}
