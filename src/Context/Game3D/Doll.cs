/*
 * A doll whose sprite name carries its Hp. It plays a hurt sound while Hp stays above zero and a
 * destroy sound when Hp reaches zero, and it refreshes the texture effect on every hit. Bricks
 * hurt it whatever their colour.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;

namespace com.bribevex.Context.Game3D
{
    public class Doll : FallableElement
    {
        protected override string GetTextureName()
        {
            // Hp is part of the name, so Hp 3 gives Doll_3.
            return string.Format("Doll_{0}", Hp);
        }

        public override void DoDamage()
        {
            base.DoDamage();
            // Both branches read Hp after the base step has lowered it; a negative Hp plays no
            // sound.
            if (Hp > 0)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.DollHurt, true);
            }
            else if (Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.DollDestroy, true);
            }
            ResetTextureEffect();
        }

        protected override void PlayExplodeEffect()
        {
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
