/*
 * Fallable element that is collected when it reaches the last layer. Delay checks for that layer
 * and marks the ball Falling. It then counts the ball toward the matching target and starts the
 * fly to it. The callback removes the ball from GameData, triggers a rebuild and clears Locked.
 * FlyToTarget plays a squash-and-stretch animation, then moves the ball along a path to the
 * target's screen spot before signalling the target count.
 */
using System;
using System.Collections;
using com.bribevex.Common;
using com.bribevex.Context.Event;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class TennisBall : FallableElement
    {
        protected override string GetTextureName()
        {
            return "TennisBall";
        }

        protected override IEnumerator Delay()
        {
            yield return base.Delay();
            // Only a ball on the last layer is collected; otherwise Delay ends after the base
            // behaviour.
            if (Singleton<GameData>.Instance.ReachToLastLayer(Id))
            {
                Status |= ElementStatus.Falling;
                yield return new WaitForSeconds(0.3f);
                // The target id comes from the element type and color, both cast to int.
                var targetId = Utils.GetTargetIdByTypeAndColor((int)GetElementType(), (int)Color);
                Singleton<GameData>.Instance.UpdateTarget(targetId);
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.TennisBallDestroy, true);
                TryFlyToTarget(() =>
                {
                    Singleton<GameData>.Instance.RemoveElementById(Id);
                    gameObject.Destroy();
                    Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data);
                    // Locked is cleared only after removal and the rebuild event have run.
                    Status &= ~ElementStatus.Locked;
                });
            }
        }

        protected override IEnumerator FlyToTarget(int targetId, Action callback)
        {
            Id = -1;
            SetSortLayerOrder(10);
            var sequence = DOTween.Sequence();
            var targetPosition = Utils.GetFlyPositionByTargetId(targetId);
            // The path has a single point, so the ball moves from where it is straight to the
            // target spot over 1 s.
            var appendPath = transform.DOPath(new []{targetPosition}, 1f, PathType.CatmullRom, PathMode.Full3D, 10);
            var sizes = new[]
            {
                Vector3.one * 0.6f, Vector3.one * 1.3f,
                new Vector3(1.3f, 0.7f), new Vector3(0.7f, 1.2f),
                Vector3.one, new Vector3(1.2f, 0.8f),
                new Vector3(0.8f, 1.1f), Vector3.one
            };
            float time = 0;
            // The eight steps of 0.05 s each bring time to 0.4, which is where the appended
            // scale-up begins.
            foreach (var size in sizes)
            {
                AppendSquash(sequence,size, 0.05f, ref time);
            }
            sequence.Append(transform.DOScale(new Vector3(2f, 2f, 0f)*Utils.BrickScale, 0.2f));
            // The path runs from 0.6 s to 1.6 s. SetEase here is called on the Sequence that
            // Append returns.
            sequence.Append(appendPath).SetEase(Ease.InQuad);
            // The insert points are measured from time: at 0.6 s it scales to 2.5 over 0.2 s, and
            // at 1.1 s it shrinks to 0.5 over 0.3 s while the path is still running. The zero z
            // scale flattens the ball.
            sequence.Insert(time+0.2f, transform.DOScale(new Vector3(2.5f, 2.5f, 0f)*Utils.BrickScale, 0.2f));
            sequence.Insert(time+0.7f, transform.DOScale(Vector3.one*0.5f*Utils.BrickScale, 0.3f));
            yield return sequence.WaitForCompletion();
            // The target count display is updated only after the whole sequence finishes, and
            // before the callback runs.
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.UpdateTargetIdNum.Dispatch(targetId);
            callback.Invoke();
            gameObject.Destroy();
        }

        private void AppendSquash(Sequence targetSequence,Vector3 scale,float duration,ref float time)
        {
            targetSequence.Append(transform.DOScale(scale*Utils.BrickScale, duration).SetEase(Ease.Linear));
            // The inner "Element" child moves at the same start time as the scale tween, by
            // (scale.y - 1) * 0.35. For example, 1.3 gives 0.105 and 0.7 gives -0.105.
            targetSequence.Insert(time,transform.Find("Element").DOLocalMoveY((scale.y-1)*0.35f, duration).SetEase(Ease.Linear));
            // Because time advances by each duration, the next insert lines up with the next
            // appended tween; this relies on time starting at the sequence's length, which is 0
            // for a new sequence.
            time += duration;
        }
    }
}
