/*
 * A box element textured by its color. A hit that leaves hit points plays a hurt sound, and the
 * hit that reaches zero plays a destroy sound. Its color-specific break effect copies the box's
 * position and rotation and is destroyed after one second.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game;
using System;
using UnityEngine;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;

namespace com.bribevex.Context.Game3D
{
    public class Box : BoxElement
    {
        protected override string GetTextureName()
        {
            var colorName = GetColorName();

            return string.Format("Box_{0}", colorName);
        }

        public override void DoDamage()
        {
            base.DoDamage();

            // Hp is read after base.DoDamage, so a box at 2 that takes one hit plays BoxHurt, and
            // a box at 1 plays BoxDestroy; a negative value plays neither sound.
            if (Hp > 0)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.BoxHurt, true);
                return;
            }
            if (Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.BoxDestroy, true);
            }
        }

        protected override void PlayExplodeEffect()
        {
            // The effect path is built from Color, and the spawned object is aligned to this box
            // only when loading succeeds.
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/BoxDestroy" + Color + ".prefab", true, GameController.Instance.EffectsLayer,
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
    }
}
