/*
 * A fallable element that ignores damage while closed and only takes hits when half open or open.
 * After each operation it swaps between Close and HalfOpen. A hit while half open turns it to
 * Open, which OnOperationEnd never changes, so it stays vulnerable from then on. Its texture
 * follows the status.
 */
using System;
using Spine;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class Mussel : FallableElement
    {
        public MusselStatus _musselStatus = MusselStatus.Close;
        
        protected override string GetTextureName()
        {
            // The enum member name gives the texture, so renaming a MusselStatus member needs a
            // matching texture.
            return string.Format("Mussel_{0}", Enum.GetName(typeof(MusselStatus), _musselStatus));
        }

        public override void DoDamage()
        {
            // A closed mussel takes no damage and plays no sound.
            if (_musselStatus == MusselStatus.Close)
            {
                return;
            }

            if (_musselStatus == MusselStatus.HalfOpen)
            {
                _musselStatus = MusselStatus.Open;
            }
            
            base.DoDamage();

            // The sound is chosen from the Hp left after the base damage.
            if (Hp > 0)
            {
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.MusselHurt, true);
            }
            else if (Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(com.bribevex.Common.AudioId.MusselDestroy, true);
            }
        }

        public override void OnOperationEnd()
        {
            // Open is left unchanged here, so once opened it stays open.
            if (_musselStatus == MusselStatus.HalfOpen)
            {
                _musselStatus = MusselStatus.Close;
            }
            else if (_musselStatus == MusselStatus.Close)
            {
                _musselStatus = MusselStatus.HalfOpen;
            }

            // A mussel with no Hp left keeps its old texture.
            if (Hp > 0)
            {
                ResetTexture();
            }
        }

        protected override void PlayExplodeEffect()
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_beike.prefab", true,
                SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1)=>{
                if (ok)
                {
                    //实例化并将指定对象添加到实例化对象的父对象中
                    GameObject effect = (GameObject) go1;
                    effect.transform.eulerAngles = transform.eulerAngles;
                    effect.transform.position = transform.position;
                    // The effect is dropped one second after loading.
                    UnityEngine.Object.Destroy(effect, 1);
                }
            });
        }
    }
}
