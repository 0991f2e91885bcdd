/*
 * A lamp element that groups only with other lamps. A lamp that drops to Hp 1 becomes protected
 * and ignores hits until no lamp in its group is still at Hp 2. At that point protection lifts for
 * the whole group.
 */
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
	public class LampBelt : Element
	{
		/// <summary>
		/// While true, DoDamage ignores hits entirely.
		/// </summary>
		private bool isLinkProtected;
		
		public override bool GroupCompatibleWith(Element other)
		{
			return other is LampBelt;
		}
		
		protected override string GetTextureName()
		{
			return string.Format("LampBelt_{0}", Hp);
		}
		
		public override void DoDamage()
		{
			if (!isLinkProtected)
			{
				base.DoDamage();
				ResetTexture();
				if (Hp == 1)
				{
					// Set before LinkBreak, so the lamp that just dropped is cleared too if it was
					// the last one at 2.
					isLinkProtected = true;
				}
				LinkBreak();
				if (Hp > 0)
				{
					RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_deng_dianliang.prefab", true,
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
    
                    ManagerMediator.AudioManager.PlayAudio(AudioId.LampBeltHurt, true);
    			}
    			else if (Hp == 0)
    			{
    				RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_dengpao_sui.prefab", true,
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
	
					ManagerMediator.AudioManager.PlayAudio(AudioId.LampBeltDestroy, true);
				}
				ResetTextureEffect();	
			}
		}

		protected void LinkBreak()
		{
			// Group must be set and hold only LampBelts, or the cast throws. Example: lamp A drops
			// 2→1 and is protected while B is still at 2. When B drops to 1, no lamp is left at 2,
			// so both are cleared.
			var elements = Group.Elements.ToArray();
			for (int i = 0; i < elements.Length; i++)
			{
				if (((LampBelt) elements[i]).Hp==2)
				{
					return;
				}
			}
	
			for (int i = 0; i < elements.Length; i++)
			{
				((LampBelt) elements[i]).isLinkProtected = false;
			}
		}
		protected override bool NeedFly()
		{
			return false;
		}
	}
}
