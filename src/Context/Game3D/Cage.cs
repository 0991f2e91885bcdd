/*
 * A one-hit cage element that never flies to a target. When damage takes Hp to zero, it plays the
 * cage sound and removes itself from GameData by Id.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;

namespace com.bribevex.Context.Game3D
{
    public class Cage : Element
    {
        protected override string GetTextureName()
        {
            return "Cage";
        }

        protected override void SetFixedHp()
        {
            Hp = 1;
        }

        public override void DoDamage()
        {
            base.DoDamage();
            if (Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.CageDestroy, true);
                // The cage is removed with RemoveBubbleAt, the same GameData call that Bubble
                // uses.
                Singleton<GameData>.Instance.RemoveBubbleAt(Id);
            }
        }

        protected override bool NeedFly()
        {
            return false;
        }

        protected override void PlayExplodeEffect()
        {
            // Uses the same prefab as Doll, with rotation set to zero rather than copied from the
            // cage.
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_taowa.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, 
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
