/*
 * A box element with a lock overlay that shows how many hits it has left. After init it builds the
 * overlay from a shared lock prefab. Each hit plays a lock effect and redraws the overlay. When
 * destroyed it never flies toward a target.
 */
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
	public abstract class BoxElement : Element
	{
		private Transform Lock;
		
		protected override void AfterInit()
		{
			// The lock goes under the "Element" child so it follows the sprite, and its scale is
			// set back to one after the parent changes.
			Lock = Instantiate(Utils.Lock).transform;
			Lock.parent = transform.Find("Element");
			Lock.localScale = Vector3.one;
			for (int i = 1; i <= 3; i++)
			{
				RSpriteLoader.SetSpriteRenderer(Lock.Find("" + i).GetComponent<SpriteRenderer>(), 
					string.Format("Lock_{0}", i), false);
			}

			// In Element.DoDamage an Hp of -1 means hits are ignored, so that value becomes 1 here
			// and the box can still be broken.
			if (Hp == -1)
			{
				Hp = 1;
			}
			SetLockShow();
		}
		
		protected override void SetupCollider2D()
		{
			base.SetupCollider2D();
			GetComponent<BoxCollider2D>().offset = Vector2.down * 0.05f;
		}
		
		public override void DoDamage()
		{
			base.DoDamage();
			LockEffect();
			SetLockShow();
		}

		void LockEffect()
		{
			// The suffix depends on Hp after the hit: Hp 1 loads vfx_suo02 and any other Hp loads
			// vfx_suo01. No effect loads once Hp has reached 0.
			string effectPath = "/prefab/vfx_suo0" + (Hp == 1 ? 2 : 1);
			if (Hp > 0)
			{
				RInstancePrefabLoader.Load($"Prefabs/Effects{effectPath}.prefab", true,
					SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1) =>
					{
						if (ok)
						{
							GameObject effect = (GameObject) go1;
							effect.transform.eulerAngles = transform.eulerAngles;
							effect.transform.position = transform.position;
							Destroy(effect, 1f);
						}
					}, false);
			}
		}
		
		void SetLockShow()
		{
			for (int i = 1; i <= 4; i++)
			{
				Lock.Find("" + i).gameObject.SetActive(false);
			}

			// The overlay child shown is Hp-1: Hp 3 shows child "2", Hp 2 shows child "1", and Hp
			// 1 or less leaves every child hidden.
			if (Hp > 1)
			{
				Lock.Find("" + (Hp - 1)).gameObject.SetActive(true);
			}		
		}

		protected override bool NeedFly()
		{
			return false;
		}
	}
}
