/*
 * A one-hit dog toy that must be given a colour before it can be destroyed. While its colour is
 * Random, a hit whose tap colour is above Random in enum order paints it that colour and reloads
 * the texture without spending Hp. Once it has a colour, the next hit goes to the base damage
 * step. Bricks hurt it only when the colours match, and its explode prefab is chosen by colour.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;

namespace com.bribevex.Context.Game3D
{
    // 57 小狗玩偶
    public class DogToy : FallableElement
    {
        protected override string GetTextureName()
        {
            var color = GetColorName();
            return string.Format("DogToy_{0}", color);
        }

        protected override void SetFixedHp()
        {
            base.SetFixedHp();
            Hp = 1;
        }

        public override void DoDamage()
        {
            if (Color == ElementColor.Random)
            {
                // This compares enum values, so a tap colour at or below Random leaves the toy
                // unchanged apart from the texture effect.
                if (SingletonMonoBehaviour<GameController>.Instance.tapElementColor > ElementColor.Random)
                {
                    ManagerMediator.AudioManager.PlayAudio(AudioId.DogToyHurt, true);
                    // The new colour changes the texture name, so ResetTexture is needed to show
                    // it.
                    Color = SingletonMonoBehaviour<GameController>.Instance.tapElementColor;
                    ResetTexture();
                }
            }
            else
            {
                base.DoDamage();
                ManagerMediator.AudioManager.PlayAudio(AudioId.DogToyDestroy, true);
            }
            ResetTextureEffect();
        }

        protected override bool NeedFly()
        {
            return false;
        }

        protected override void PlayExplodeEffect()
        {
            RInstancePrefabLoader.Load(string.Concat("Prefabs/Effects/prefab/DogToy", Color, ".prefab"), true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, 
                (ok, go1) =>
                {
                    if (ok)
                    {
                        GameObject effect = (GameObject)go1;
                        effect.transform.eulerAngles = Vector3.zero;
                        effect.transform.position = transform.position;
                        UnityEngine.Object.Destroy(effect, 1f);
                    }
                }, false);
        }
    }
}
