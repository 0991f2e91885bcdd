/*
 * A fish pickup that waits for its Animation to stop, then flies its Sprite child along a curved
 * path to TargetPos, calls CheckTarget(14) on IdiomModel and destroys itself. Start chooses the
 * side from the spawn x position.
 */
using DG.Tweening;
using UnityEngine;
using com.bribevex.SDK;
using com.bribevex.Common;
using com.bribevex.Context.Game.Idiom;
using System.Collections;

namespace com.bribevex.Context.Game3D.Item
{
    public class Fish : MonoBehaviour
    {
        public Vector3 TargetPos;
        Animation animation;
        /// <summary>
        /// 小鱼方向 1：左侧出现；-1：右侧出现
        /// </summary>
        int sign = 1;
        Sequence sequence;

        void Start()
        {
            animation = GetComponent<Animation>();
            // A spawn position right of x = 0 sets sign to -1, which mirrors the path's horizontal
            // offsets and flips the sprite.
            if (transform.position.x > 0)
            {
                sign = -1;
                transform.Find("Sprite").GetComponent<SpriteRenderer>().flipX = true;
            }
        }

        void Update()
        {
            if (animation != null && !animation.isPlaying)
            {
                CollectTo();
                // Clearing the reference makes this check fail on later frames, so CollectTo runs
                // only once; a fish without an Animation never collects.
                this.animation = null;
            }
        }

        IEnumerator Delay()
        {
            yield return sequence.WaitForCompletion();
            Singleton<IdiomModel>.Instance.CheckTarget(14);
            GameObjectHelper.Destroy(this.gameObject);
        }

        public void CollectTo()
        {
            var start = transform.Find("Sprite").position;
            // With sign 1, the path passes 2 right and 1 down from the start, then 3.6 right and 1
            // up, before ending at TargetPos. It runs for 1.2 s with InQuint easing.
            var ends = new[]
            {
                start + new Vector3(2 * sign, -1f),
                start + new Vector3(3.6f * sign, 1f),
                this.TargetPos,
            };
            sequence = DOTween.Sequence();
            sequence.Append(transform.Find("Sprite").DOPath(ends, 1.2f, PathType.CatmullRom, PathMode.Full3D, 10, null).SetEase(Ease.InQuint));
            StartCoroutine(Delay());
        }
    }
}
