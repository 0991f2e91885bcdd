/*
 * A four-cell fallable element that always starts with 3 Hp. Its texture steps down with each hit,
 * and each hit plays a hurt or destroy sound.
 */
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class TrojanHorse : FallableElement
    {
        public TrojanHorse()
        {
            Size = 4;
        }

        protected override void SetFixedHp()
        {
            // The fixed Hp gives the textures TrojanHorse_3, TrojanHorse_2 and TrojanHorse_1
            // across hits.
            Hp = 3;
        }

        protected override string GetTextureName()
        {
            return $"TrojanHorse_{Hp}";
        }

        public override void DoDamage()
        {
            base.DoDamage();

            // Hp is read after the base damage: going from 1 to 0 plays the destroy sound, and
            // going from 3 to 2 plays the hurt sound.
            if (Hp > 0)
            {
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.TrojanHorseHurt, true);
            }
            else if (Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.TrojanHorseDestroy, true);
            }
            // The texture is refreshed after every hit so it matches the new Hp.
            ResetTextureEffect();
        }

        protected override void PlayExplodeEffect()
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_muma.prefab", true,
                SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1)=>{
                if (ok)
                {
                    //实例化并将指定对象添加到实例化对象的父对象中
                    GameObject effect = (GameObject) go1;
                    effect.transform.eulerAngles = transform.eulerAngles;
                    effect.transform.position = transform.position;
                    Destroy(effect, 1);
                }
            });
        }
    }
}
