/*
 * A single-texture element that plays a shatter effect when destroyed and a sound on every hit. It
 * counts toward targets without flying.
 */
using UnityEngine;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;

namespace com.bribevex.Context.Game3D
{
	public class Jelly : Element
	{
		protected override string GetTextureName()
		{
			return "Jelly";
		}
		
		protected override void PlayExplodeEffect()
		{
			// Element.DoDamage calls this only when Hp reaches 0 and fade mode is off.
			RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_guodong_posui.prefab", true,
				SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1) =>
				{
					if (ok)
					{
						GameObject effect = (GameObject)go1;
						effect.transform.eulerAngles = transform.eulerAngles;
						effect.transform.position = transform.position;
						Destroy(effect, 1f);
					}
				}, false);
        }

		public override void DoDamage()
		{
			base.DoDamage();
			// The sound plays after base even when the base call ignored the hit because Hp is -1.
			ManagerMediator.AudioManager.PlayAudio(AudioId.JellyDestroy, true);
		}

		protected override bool NeedFly()
		{
			return false;
		}
	}
}
