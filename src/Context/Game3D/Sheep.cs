/*
 * Fallable element that plays a sound only when destroyed, does not fly anywhere and shows its own
 * explosion effect.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class Sheep : FallableElement
    {
        protected override string GetTextureName()
        {
            return "Sheep";
        }

        public override void DoDamage()
        {
            base.DoDamage();
            // No hurt sound is played; only the Hp == 0 case has a sound.
            Debug.Log("羊受伤害");

            if (Hp == 0)
            {
                Debug.Log("羊叫");
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.SheepDestroy, true);
            }
        }

        protected override bool NeedFly()
        {
            // Destroyed sheep do not fly to a target.
            return false;
        }

        protected override void PlayExplodeEffect()
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_mianyang.prefab", true,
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
