/*
 * A falling game piece that never flies. It picks its texture by color and plays a destroy sound
 * once its hit points reach zero. It also spawns a color-specific burst effect at its own position
 * and rotation, which removes itself after one second.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game;
using com.bribevex.SDK;
using System;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class Balloon : FallableElement
    {

        protected override string GetTextureName()
        {
            return string.Format("Balloon_{0}", GetColorName());
        }

        public override void DoDamage()
        {
            base.DoDamage();
            // Checked after base.DoDamage, so the sound plays on the exact hit that brings hit
            // points to zero.
            if(Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.BalloonDestroy, true);
            }
        }
        protected override void PlayExplodeEffect()
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/BalloonDestroy" + Color + ".prefab", true, GameController.Instance.EffectsLayer,
                (ok, go1) =>
                {
                    if (ok)
                    {
                        var go = (GameObject)go1;
                        go.transform.eulerAngles = transform.eulerAngles;
                        go.transform.position = transform.position;
                        UnityEngine.Object.Destroy(go, 1);
                    }
                });
        }

        protected override bool NeedFly()
        {
            return false;
        }
    }
}
