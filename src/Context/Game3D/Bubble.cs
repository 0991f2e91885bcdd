/*
 * A one-hit bubble that passes taps and eliminability on to the element GameData holds at the same
 * Id. CanEliminate and OnTap both look up that element and defer to it; a tap is dropped if that
 * element is not tappable. When damage brings Hp to zero, the bubble plays its sound and is
 * removed from GameData. It never flies to a target.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;

namespace com.bribevex.Context.Game3D
{
    // 泡泡糖
    public class Bubble : Element, ITapAble
    {
        protected override string GetTextureName()
        {
            return "Bubble";
        }

        public override bool CanEliminate()
        {
            // The answer is entirely that of the element GameData returns for this Id.
            return Singleton<GameData>.Instance.GetElementAt(Id).CanEliminate();
        }

        protected override void SetFixedHp()
        {
            // One hit is enough: DoDamage removes the bubble once Hp reaches zero.
            Hp = 1;
        }

        public void OnTap()
        {
            var target = Singleton<GameData>.Instance.GetElementAt(Id) as ITapAble;
            if (target != null)
            {
                target.OnTap();
            }
        }

        public override void DoDamage()
        {
            base.DoDamage();
            if (Hp == 0)
            {
                ManagerMediator.AudioManager.PlayAudio(AudioId.BubbleDestroy, true);
                Singleton<GameData>.Instance.RemoveBubbleAt(Id);
            }
        }

        protected override void PlayExplodeEffect()
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_qipao.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, 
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
        }

        protected override bool NeedFly()
        {
            return false;
        }
    }
}
