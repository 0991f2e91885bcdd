/*
 * A four-cell element covered with colored balls; it is only really damaged once every ball is
 * gone. Each ball gets a random color and is renamed to that color's name. A hit with a colored
 * tap then removes a ball of that color, and a Basic tap removes a random ball.
 */
using System;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using DG.Tweening;
using UnityEngine;
using Random = System.Random;

namespace com.bribevex.Context.Game3D
{
    public class PoolTable : FallableElement
    {
        private Transform PoolTableBall;
        
        /// <summary>
        /// Has to match the number of children named "1" upward in the ball prefab, because
        /// SetBalls looks them up by those names.
        /// </summary>
        private int ballNum = 6;

        private PoolTable()
        {
            Size = 4;
        }
        
        protected override string GetTextureName()
        {
            if (Hp > 0)
            {
                return "PoolTable";
            }
            else
            {
                // Once Hp reaches zero the texture switches to the emptied table.
                return "Image_TaiQiuZhuo1";
            }
        }

        protected override void AfterInit()
        {
            base.AfterInit();
            Color = ElementColor.Basic;
            // Color is forced to Basic and Hp to 1, so the single base hit taken after the last
            // ball falls uses up the table.
            Hp = 1;
            SetBalls();
        }

        public void SetBalls()
        {
            PoolTableBall = UnityEngine.Object.Instantiate(Utils.PoolTableBall).transform;
            PoolTableBall.parent = transform.Find("Element");
            for (int i = 1; i <= ballNum; i++)
            {
                var color = Singleton<GameData>.Instance.RandomColor();
                var ball = PoolTableBall.Find($"{i}").GetComponent<SpriteRenderer>();
                var colorStr = Enum.GetName(typeof(ElementColor), color);
                // The child is renamed to its color, so DoDamage can Find it by color later. Two
                // balls can share a color; Find then returns the first one still present.
                ball.gameObject.name = colorStr;
                RSpriteLoader.SetSpriteRenderer(ball, $"PoolTableBall_{colorStr}");
            }
        }

        public override void DoDamage()
        {
            Transform targetBall;
            if (SingletonMonoBehaviour<GameController>.Instance.tapElementColor == ElementColor.Basic)
            {
                // A Basic tap takes any remaining child at random; for example, with three balls
                // left the index is 0, 1 or 2.
                var index = UnityEngine.Random.Range(0, PoolTableBall.childCount);
                targetBall = PoolTableBall.GetChild(index);
            }
            else
            {
                var tapElementColor = Enum.GetName(typeof(ElementColor), SingletonMonoBehaviour<GameController>.Instance.tapElementColor);
                targetBall = PoolTableBall.Find(tapElementColor);
            }

            // A tap color with no ball left does nothing, so the count and the table stay as they
            // are.
            if (targetBall != null)
            {
                ballNum--;
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.PoolTableHurt, true);
                targetBall.gameObject.Destroy();
                ResetTextureEffect();
            }

            // The count falls from 6 to 0 over six successful hits, and only then does base damage
            // run.
            if (ballNum == 0)
            {
                base.DoDamage();
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.PoolTableDestroy, true);
            }
        }

    }
}
