/*
 * Special sphere element with no texture. It gets a concrete color at setup and carries the Sphere
 * skill effect. After init it shows an effect prefab chosen by its color.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using DG.Tweening;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class Sphere : ExplodeAbleElement
    {
        protected override string GetTextureName()
        {
            return "";
        }

        public override SkillEffect GetSkillEffect()
        {
            return SkillEffect.Sphere;
        }

        public override void SetUpColor(ElementColor elementColor)
        {
            // Random and Basic both become a random concrete color, so a sphere always has a real
            // color for the prefab path in AfterInit.
            if (elementColor == ElementColor.Random)
            {
                Color = Singleton<GameData>.Instance.RandomColor();
            }
            else if (elementColor == ElementColor.Basic)
            {
                Color = Singleton<GameData>.Instance.RandomColor();
            }
            else
            {
                base.SetUpColor(elementColor);
            }
        }

        protected override void AfterInit()
        {
            // The prefab path is built from the current Color, so each color needs its own Sphere
            // prefab.
            RInstancePrefabLoader.Load($"Prefabs/Effects/prefab/Sphere{Color}.prefab", true,
                SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1)=>{
                if (ok)
                {
                    //实例化并将指定对象添加到实例化对象的父对象中
                    GameObject effect = (GameObject) go1;
                    effect.transform.eulerAngles = transform.eulerAngles;
                    // The effect is parented to the sphere, so it moves with the sphere and is
                    // removed with it.
                    effect.transform.parent = transform;
                    effect.transform.localPosition = Vector3.zero;
                    // The effect scales up to 1.8 over 0.15 s. The second tween waits 0.2 s and
                    // then goes back to 1, so the two never overlap.
                    effect.transform.DOScale(1.8f, 0.15f);
                    effect.transform.DOScale(1, 0.15f).SetDelay(0.2f);
                }
            });
        }
    }
}
