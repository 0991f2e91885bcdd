/*
 * Fallable element whose texture follows its Hp; each hit plays a hurt or destroy sound and
 * refreshes the texture.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class SugerBowl : FallableElement
    {
        protected override string GetTextureName()
        {
            // Hp is part of the texture name: Hp 2 gives "SugarBowl_2", and after one hit it reads
            // "SugarBowl_1".
            return $"SugarBowl_{Hp}";
        }

        public override void DoDamage()
        {
            base.DoDamage();

            if (Hp > 0)
            {
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.SugarBowlHurt, true);
            }
            else if (Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.SugarBowlDestroy, true);
            }
            
            // The texture refresh runs after the base damage, so it shows the lowered Hp.
            ResetTextureEffect();
        }
        
        protected override void PlayExplodeEffect()
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_boliguan_posui.prefab", true,
                SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1)=>{
                if (ok)
                {
                    //实例化并将指定对象添加到实例化对象的父对象中
                    GameObject effect = (GameObject) go1;
                    effect.transform.eulerAngles = transform.eulerAngles;
                    effect.transform.position = transform.position;
                    // The effect object is destroyed one second after loading.
                    Destroy(effect, 1);
                }
            });
        }
    }
}
