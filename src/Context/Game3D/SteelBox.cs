/*
 * Box element with its own hurt and destroy sounds and an explosion effect that lasts one second.
 */
using System;
using Spine;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class SteelBox : BoxElement
    {
        protected override string GetTextureName()
        {
            return string.Format("SteelBox");
        }

        public override void DoDamage()
        {
            base.DoDamage();

            // Hp is read after the base damage, so the last hit plays the destroy sound and not
            // the hurt sound.
            if (Hp > 0)
            {
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.SteelBoxHurt, true);
            }
            else if (Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.SteelBoxDestroy, true);
            }
        }
        
        protected override void PlayExplodeEffect()
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_SteelBox.prefab", true,
                SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1)=>{
                if (ok)
                {
                    //实例化并将指定对象添加到实例化对象的父对象中
                    GameObject effect = (GameObject) go1;
                    // The effect copies the box's rotation and position without being parented to
                    // it, so it can outlive the box for its one second.
                    effect.transform.eulerAngles = transform.eulerAngles;
                    effect.transform.position = transform.position;
                    UnityEngine.Object.Destroy(effect, 1);
                }
            });
        }
    }
}
