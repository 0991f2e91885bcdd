/*
 * A four-cell fallable element that is always Basic colored and does not fly when destroyed. Every
 * hit plays a sound, makes GameData generate one bubble at random, shakes the element and shows a
 * foam effect.
 */
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class WashingMachine : FallableElement
    {
        public WashingMachine()
        {
            Size = 4;
        }

        protected override string GetTextureName()
        {
            return "WashingMachine";
        }

        public override void DoDamage()
        {
            base.DoDamage();
            // This sound plays on every hit; there is no separate destroy sound.
            ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.WashingMachineHurt, true);
            // Each hit, including the last, asks GameData for one random bubble.
            Singleton<GameData>.Instance.RandomGen1Bubble();
            PlayShakeEffect();
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_paopaoji.prefab", true,
                SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1)=>{
                if (ok)
                {
                    //实例化并将指定对象添加到实例化对象的父对象中
                    GameObject effect = (GameObject) go1;
                    // The effect uses a fixed zero rotation instead of copying the machine's.
                    effect.transform.eulerAngles = Vector3.zero;
                    effect.transform.position = transform.position;
                    Destroy(effect, 1);
                }
            });
        }

        public override void SetUpColor(ElementColor elementColor)
        {
            // The argument is ignored; the machine is always Basic.
            Color = ElementColor.Basic;
        }

        protected override bool NeedFly()
        {
            return false;
        }
    }
}
