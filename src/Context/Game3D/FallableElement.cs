/*
 * Base for elements that move on the board. DropTo starts a move tween and a coroutine that waits
 * for it. The Falling flag is set for the length of the move, then cleared along with a jump
 * animation.
 */
using System.Collections;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using DG.Tweening;
using uTools;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
	public abstract class FallableElement : Element, IDropAble
	{
		protected Tweener mTweener;
		protected Coroutine mDelay;
		
		public virtual void DropTo(Vector3 position, bool isNew = false)
		{
			float duration = 0;
			if (isNew)
			{
				// A new element's time grows with its row: at row 3 it is 0.3 plus
				// DropDownDuration.
				duration = Coord[1] * 0.1f + Utils.DropDownDuration;
			}
			else
			{
				duration = Utils.FlowDownDuration;
			}
			Status |= ElementStatus.Falling;

			// Kill the previous tween and its wait so two moves do not fight over the position.
			if (mTweener!=null)
			{
				mTweener.Kill();
				StopCoroutine(mDelay);
			}
			mTweener = transform.DOMove(FixPosition(position), duration);
			mDelay = StartCoroutine(Delay());
		}

		protected virtual IEnumerator Delay()
		{
			yield return mTweener.WaitForCompletion();
			Status &= ~ElementStatus.Falling;
			PlayJumpEffect();
		}

		protected bool CanTap()
		{
			return !Singleton<GameData>.Instance.HaveNoneNormalElement();
		}

		public Vector3 FixPosition(Vector3 position)
		{
			if (Size == 4)
			{
				// A Size 4 element is shifted by half a cell's width and height, matching its
				// doubled collider.
				position += new Vector3(Utils.Width / 2, Utils.Height / 2);
			}

			return position;
		}

	}
}
