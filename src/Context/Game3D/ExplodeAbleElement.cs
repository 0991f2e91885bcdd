using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
	public abstract class ExplodeAbleElement : FallableElement, ITapAble
	{
		public int ExplodeLevel;

		public bool isActive=true;

		private GameObject GroupEffect = null;
		
		public abstract SkillEffect GetSkillEffect();

		/// <summary>
		/// Special pieces group with other specials. Spheres are left out when either piece is
		/// caged.
		/// </summary>
		public override bool GroupCompatibleWith(Element other)
		{
			return other is Bomb || other is Missile ||
			       (other is Sphere && !(HaveCage() || other.HaveCage()));
		}

		public override bool CanEliminate()
		{
			return true;
		}

		public void OnTap()
		{
			// Mark the piece as combining before the blast so the skill sees a tapped, united
			// trigger.
			Status |= ElementStatus.Combining;
			Explode(true);
		}

		public override void DoDamage()
		{
			base.DoDamage();
			if (Hp == 0)
			{
				Explode(false);
			}
		}

		/// <summary>
		/// isActive is never reset, so each element triggers its skill only once, whether it was
		/// tapped or died.
		/// </summary>
		public void Explode(bool isUnited = true)
		{
			if (isActive)
			{
				isActive = false;
				SingletonMonoBehaviour<GameController>.Instance.StartCoroutine(
					SingletonMonoBehaviour<GameController>.Instance.SkillTrigger(Id, isUnited)
				);
			}

		}

		public override void AfterGroupFullFill()
		{
			// The hint effect shows only for groups of two or more. Because it loads
			// asynchronously, a fast regroup can still see GroupEffect as null; a load that lands
			// after another, or after the group fell below two, is dropped.
			if (Group.Count() > 1)
			{
				//播放特效表示可以合体
				if (GroupEffect == null)
				{
					RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_zuhetishi.prefab", true,
						SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1) =>
						{
							if (ok && (GroupEffect != null || Group.Count() <= 1))
							{
								Destroy((GameObject) go1);
							}
							else if (ok)
							{
								GroupEffect = (GameObject) go1;
								GroupEffect.transform.parent = transform;
								GroupEffect.transform.eulerAngles = transform.eulerAngles;
								GroupEffect.transform.position = transform.position;
								GroupEffect.transform.localScale=Vector3.one;
							}
						}, false);
				}
			}
			else
			{
				if (GroupEffect != null)
				{
					Destroy(GroupEffect);
					GroupEffect = null;
				}
			}
		}
	}
}
