/*
 * A two-hit element that heals back to two after an operation in which it took no hit.
 */
using com.bribevex.Common;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
	public class Helicopter : FallableElement
	{
		public Helicopter()
		{
			Size = 4;
		}

		protected override string GetTextureName()
		{
			return string.Format("Helicopter_{0}", Hp);
		}

		protected override void SetFixedHp()
		{
			base.SetFixedHp();
			// Hp is forced to 2 whatever the config says, while HpMax keeps the config value.
			Hp = 2;
		}

		public override void OnOperationEnd()
		{
			// Heals only from Hp 1, and only when no hit landed this round.
			if (Hp == 1 && !RoundHurted)
			{
				//加血，恢复
				Hp = 2;
				ResetTexture();
			}
		}

		public override void DoDamage()
		{
			base.DoDamage();
			if (Hp > 0)
			{
				ManagerMediator.AudioManager.PlayAudio(AudioId.HelicopterHurt, true);
			}
			else if (Hp == 0)
			{
				ManagerMediator.AudioManager.PlayAudio(AudioId.HelicopterDestroy, true);
			}

			ResetTextureEffect();
		}
	}
}
