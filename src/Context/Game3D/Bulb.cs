/*
 * A bulb whose sprite follows its remaining hit points until it breaks. Each hit that leaves Hp
 * above zero plays a light-up effect and sound and reloads the texture. The hit that reaches zero
 * plays the shatter effect and destroy sound instead. Bricks hurt it whatever their colour.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;

namespace com.bribevex.Context.Game3D
{
    public class Bulb : FallableElement
    {
        protected override string GetTextureName()
        {
            // Hp is part of the sprite name, so Hp 2 gives Bulb_2; each Hp value selects its own
            // sprite.
            return string.Format("Bulb_{0}", Hp);
        }

        public override void DoDamage()
        {
            base.DoDamage();
            // Hp is read after the base step has lowered it. A negative Hp matches neither branch,
            // and only the texture effect runs.
            if (Hp > 0)
            {
                RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_deng_dianliang.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, 
                    (ok, go1) =>
                    {
                        if (ok)
                        {
                            GameObject effect = (GameObject)go1;
                            effect.transform.eulerAngles = transform.eulerAngles;
                            effect.transform.position = transform.position;
                            UnityEngine.Object.Destroy(effect, 1f);
                        }
                    }, false);
                ManagerMediator.AudioManager.PlayAudio(AudioId.BulbHurt, true);
                ResetTexture();
            }
            else if (Hp == 0)
            {
                RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_dengpao_sui.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, 
                    (ok, go1) =>
                    {
                        if (ok)
                        {
                            GameObject effect = (GameObject)go1;
                            effect.transform.eulerAngles = transform.eulerAngles;
                            effect.transform.position = transform.position;
                            UnityEngine.Object.Destroy(effect, 1f);
                        }
                    }, false);
                ManagerMediator.AudioManager.PlayAudio(AudioId.BulbDestroy, true);
            }
            ResetTextureEffect();
        }

        protected override bool NeedFly()
        {
            return false;
        }
    }
}
