/*
 * Base for every board piece. It holds a grid id, hit points, colour and status flags, and it
 * finds neighbours by asking GameData about ids. InitWithConfig is the setup path: copy Hp, let
 * the subclass fix Hp, set the colour, load the texture (which also sets the guide sort order),
 * then run the AfterInit hook. DoDamage lowers Hp and then either redraws, or plays a destroy
 * effect and updates level targets, sometimes flying a copy to the target panel. Skill colliders
 * that enter the trigger send damage through GameData or through GameController's delay list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.Context;
using com.bribevex.Context.Game;
using com.bribevex.Context.Game.Idiom;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using DG.Tweening;
using uTools;
using UnityEngine;
using Wintellect.PowerCollections;

namespace com.bribevex.Context.Game3D
{
	[Serializable]
	public abstract class Element : MonoBehaviour
	{
		/// <summary>
		/// Board index. Coord is worked out from it by GameData, and FlyToTarget sets it to -1 on
		/// the flying copy.
		/// </summary>
		public int Id=0;
		public int Size = 1;
		/// <summary>
		/// An Hp of -1 makes DoDamage a no-op, and an Hp of 0 means dead (IsDead).
		/// </summary>
		public int Hp = 1;
		public int HpMax = 1;
		public ElementColor Color;
		public ElementStatus Status;
		private Group _group;
		private bool delayTrigger = false;
		public bool guideElement;
		/// <summary>
		/// Set by every hit that lands in DoDamage; Helicopter reads it to decide whether to heal.
		/// </summary>
		public bool RoundHurted;

		public Vector2 Coord => Singleton<GameData>.Instance.IdToCoord(Id);

		/// <summary>
		/// Assigning a non-null group renames the GameObject to its coordinate and adds this
		/// element to the group. Assigning null only clears the reference.
		/// </summary>
		public Group Group
		{
			get { return _group; }
			set
			{
				_group = value;
				if (_group != null)
				{
					name = string.Format("{0}", Coord);
					_group.Add(this);
				}
			}
		}		
		private void Awake()
		{
			// Awake runs when the element is instantiated, so the collider is sized before any
			// config is applied.
			SetupCollider2D();
		}
		
		protected virtual void SetupCollider2D()
		{
			// Example: with BrickScale 1 the collider is 0.7 by 0.7, and a Size 4 element doubles
			// both sides to 1.4.
			GetComponent<BoxCollider2D>().size =
				Vector2.one * 0.7f / Utils.BrickScale * (Size == 4 ? 2 : 1);
		}

		protected abstract string GetTextureName();

		public virtual bool GroupCompatibleWith(Element other)
		{
			return false;
		}

		public virtual void AfterGroupFullFill()
		{

		}

		/// <summary>
		/// The order matters. SetFixedHp runs after the config Hp is copied so subclasses can
		/// override it (Helicopter forces 2), while HpMax keeps the config value. The colour is set
		/// before the texture because texture names can use it, and AfterInit runs last so it sees
		/// the final Hp.
		/// </summary>
		public void InitWithConfig(ElementConfig elementConfig)
		{
			Hp = elementConfig.Hp;
			HpMax = elementConfig.Hp;
			SetFixedHp();
			SetUpColor(elementConfig.Color);
			ResetTexture();
			AfterInit();
		}
		
		public void InitGuide()
		{
			GameController gameController = SingletonMonoBehaviour<GameController>.Instance;
			// Return value 1 or 2 marks a guided element. Both raise the sort order to 3, but only
			// 2 sets guideElement.
			if (gameController.CheckGuideById(Id, transform) == 1)
			{
				GetComponentInChildren<SpriteRenderer>().sortingOrder = 3;
				guideElement = false;
				return;
			}else if (gameController.CheckGuideById(Id, transform) == 2)
			{
				GetComponentInChildren<SpriteRenderer>().sortingOrder = 3;
				guideElement = true;
				return;
			}
			guideElement = false;
			// Elements that aren't guided: these listed types sit at order 0 and all the others at
			// 1.
			if (this is Brick || this is BoxElement || this is Jelly || this is PoolTable || this is ColorCrayon|| this is LampBelt)
			{
				GetComponentInChildren<SpriteRenderer>().sortingOrder = 0;
				return;
			}
			GetComponentInChildren<SpriteRenderer>().sortingOrder = 1;
		}

		public void SetSortLayerOrder(int order = 10)
		{
			transform.Find("Element").GetComponent<SpriteRenderer>().sortingOrder = order;
		}
		
		protected virtual void AfterInit()
		{

		}

		protected virtual void SetFixedHp()
		{

		}

		public virtual void SetUpColor(ElementColor elementColor)
		{
			// Random has to be turned into a real colour before this call, otherwise
			// ArgumentException is thrown.
			if (elementColor == ElementColor.Random)
			{
				throw new ArgumentException();
			}
			Color = elementColor;
		}

		protected string GetColorName()
		{
			return Enum.GetName(typeof(ElementColor), Color);
		}

		public void ResetTexture()
		{
			var textureName = GetTextureName();
			// An empty name skips both the sprite load and InitGuide.
			if (textureName == "")
			{
				return;
			}
			RSpriteLoader.SetSpriteRenderer(
				transform.Find("Element").GetComponent<SpriteRenderer>(), textureName, false
			);
			InitGuide();
		}
		
		public void ResetTextureEffect()
		{
			// The effect and the pop only play while 0 < Hp <= HpMax. The pop scales to 1.5 times
			// BrickScale and back, 0.1 s each way.
			if (Hp>0&&Hp<=HpMax)
			{
				RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_tongyong_huantu.prefab", true,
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

                Sequence mySequence = DOTween.Sequence();
	            mySequence.Append(transform.DOScale(Vector3.one * Utils.BrickScale * 1.5f, 0.1f));
	            mySequence.Append(transform.DOScale(Vector3.one * Utils.BrickScale * 1.0f, 0.1f));
			}
		}
		
		public bool HaveNeighbour()
		{
			return
				Left() != null ||
				Right() != null ||
				Up() != null ||
				Down() != null;
		}

		public bool HaveBrickNeighbour()
		{
			// GetRelativeElement throws for any value other than the four directions, so
			// RelativePosition must hold only those. Caged bricks don't count.
			foreach (var relativePositionObj in Enum.GetValues(typeof(RelativePosition)))
			{
				RelativePosition relativePosition = (RelativePosition) relativePositionObj;
				var element = GetRelativeElement(relativePosition);
				if (element!=null&&element is Brick&&!element.HaveCage())
				{
					return true;
				}
			}
			return false;
		}

		public bool HaveBrickOrBlankNeighbour()
		{
			if (HaveBrickNeighbour())
			{
				return true;
			}

			foreach (var relativePositionObj in Enum.GetValues(typeof(RelativePosition)))
			{
				RelativePosition relativePosition = (RelativePosition) relativePositionObj;
				var element = GetRelativeElement(relativePosition);
				if (element!=null&&element is Blank)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Collects the ids of in-bounds orthogonal cells that hold a Blank or a T. Example: at
		/// (0,0) only (1,0) and (0,1) are checked. With none found it throws NotSupportedException,
		/// so callers must check first (for Brick, HaveBrickOrBlankNeighbour).
		/// </summary>
		public List<int> GetNeighboursByType<T>() where T : Element
		{
			List<int> list = new List<int>();
			List<Vector2> coordList = new List<Vector2>
			{
				new Vector2(Coord.x - 1, Coord.y),
				new Vector2(Coord.x + 1, Coord.y),
				new Vector2(Coord.x, Coord.y - 1),
				new Vector2(Coord.x, Coord.y + 1)
			};
			foreach (var coord in coordList)
			{
				if (coord.x>=0&&coord.x< Singleton<GameData>.Instance.Column&&
				    coord.y>=0&&coord.y< Singleton<GameData>.Instance.Row)
				{
					int id = Singleton<GameData>.Instance.CoordToId(coord);
					var element = Singleton<GameData>.Instance.GetElementAt(Singleton<GameData>.Instance.CoordToId(coord));
					if (element is Blank||element is T)
					{
						list.Add(id);
					}
				}
			}
			if (list.Count == 0)
			{
				Debug.LogFormat("必须得先检查有没有这种类型的neighbours");
				throw new NotSupportedException();
			}
			return list;
		}

		public Element Left()
		{
			// GameData returns -1 for a step off the board, and that is turned into null.
			var id = Singleton<GameData>.Instance.LeftOf(Id);
			if (id == -1)
			{
				return null;
			}

			return Singleton<GameData>.Instance.GetElementAt(id);
		}
		public Element Right()
		{
			var id = Singleton<GameData>.Instance.RightOf(Id);
			if (id == -1)
			{
				return null;
			}
			return Singleton<GameData>.Instance.GetElementAt(id);
		}
		public Element Up()
		{
			var id = Singleton<GameData>.Instance.UpOf(Id);

			if (id == -1)
			{
				return null;
			}

			return Singleton<GameData>.Instance.GetElementAt(id);
		}
		public Element Down()
		{
			var id = Singleton<GameData>.Instance.DownOf(Id);
			if (id == -1)
			{
				return null;
			}

			return Singleton<GameData>.Instance.GetElementAt(id);
		}

		public Element GetRelativeElement(RelativePosition relativePosition)
		{
			switch (relativePosition)
			{
				case RelativePosition.Down:
					return Down();
				case RelativePosition.Left:
					return Left();
				case RelativePosition.Right:
					return Right();
				case RelativePosition.Up:
					return Up();
				default:
					throw new ArgumentException();
			}
		}

		public virtual void BeforeEliminate(Set<Element> hurtList)
		{
			
		}

		public static bool MatchedColor(Element src, Element dst)
		{
			// Not symmetric: a src with colour None matches any dst, but a dst with None only
			// matches a src with None.
			return src.Color == ElementColor.None || src.Color == dst.Color;
		}

		public virtual void DoDamage()
		{
			// Immune elements return before RoundHurted is set.
			if (Hp == -1)
			{
				return;
			}
			Hp--;
			RoundHurted = true;
			if (Hp > 0)
			{
				ResetTexture();
			}
			else
			{
				// In fade mode the element shrinks toward DestroyFadePos instead, so flying is
				// switched off.
				bool isHaveTarget = NeedFly();
				if (Singleton<GameData>.Instance.DestroyFade)
				{
					PlayFadeEffect();
					isHaveTarget = false;
				}
				else
				{
					PlayExplodeEffect();
				}

				// The target only counts while it is still open. The fly path dispatches
				// UpdateTargetIdNum when the copy arrives; otherwise it is dispatched right away.
				int targetId = Utils.GetTargetIdByTypeAndColor((int) GetElementType(), (int) Color);
				if (Singleton<GameData>.Instance.IsTarget(targetId)&&!Singleton<GameData>.Instance.IsTargetClear(targetId))
				{
					Singleton<GameData>.Instance.UpdateTarget(targetId);
					if (isHaveTarget)
					{
						TryFlyToTarget(() => { });
					}
					else
					{
						Singleton<IdiomSignalManager>.Instance.ViewSignalManager.UpdateTargetIdNum.Dispatch(targetId);
					}
				}
			}
		}

		/// <summary>
		/// A clone flies and the original is hidden. For ColorCrayon and PoolTable, the clone's
		/// "Element" children are destroyed before the texture reset. The clone's collider is
		/// turned off so skill triggers ignore it during the flight.
		/// </summary>
		protected void TryFlyToTarget(Action callback)
		{
			int targetId = Utils.GetTargetIdByTypeAndColor((int) GetElementType(), (int) Color);
			var copyElement = Copy();
			if (copyElement is ColorCrayon || copyElement is PoolTable)
			{
				var parent = copyElement.transform.Find("Element");
				for (int i = 0; i < parent.transform.childCount; i++)
				{
					GameObjectHelper.Destroy(parent.transform.GetChild(i).gameObject);
				}
			}
			copyElement.ResetTexture();
			gameObject.SetActive(false);
			copyElement.GetComponent<BoxCollider2D>().enabled = false;
			copyElement.StartCoroutine(copyElement.FlyToTarget(targetId, callback));
		}

		protected virtual Element Copy()
		{
			return Instantiate(this);
		}

		protected virtual bool NeedFly()
		{
			return true;
		}

		protected virtual IEnumerator FlyToTarget(int targetId, Action callback)
		{
			// The copy stops carrying the original's board id.
			Id = -1;
			SetSortLayerOrder();
			Sequence mySequence = DOTween.Sequence();
			var pos = Utils.GetFlyPositionByTargetId(targetId);
			// This tween is built first but appended last. The sequence drops 1 unit over 0.5 s,
			// punches for 0.5 s, then follows the 0.2 s path to the target, about 1.2 s in all.
			DG.Tweening.Tween tween = transform.DOPath(
				new[]
				{
					pos
				},
				0.2f,
				PathType.CatmullRom,
				PathMode.Full3D
			);
			mySequence.Append(transform.DOMove(
				Vector3.down + transform.position,
				0.5f
			));
			mySequence.Append(transform.DOPunchPosition(
				Vector3.down * 0.15f,
				0.5f,10,1));
			mySequence.Append(tween);
			yield return mySequence.WaitForCompletion();
			// The target counter updates only after arrival, then the callback runs, then the copy
			// is destroyed.
			Singleton<IdiomSignalManager>.Instance.ViewSignalManager.UpdateTargetIdNum.Dispatch(targetId);
			callback();
			GameObjectHelper.Destroy(gameObject);
		}

		

		protected virtual void PlayFadeEffect()
		{
			// Shrinks to half size and moves to DestroyFadePos over 0.3 s, then hides;
			// DestroyElement waits the same 0.3 s in fade mode.
			transform.Find("Element").DOScale(Vector3.one * 0.5f, 0.3f);
			transform.Find("Element").DOMove(Singleton<GameData>.Instance.DestroyFadePos, 0.3f)
				.OnComplete(() =>
				{
					transform.Find("Element").gameObject.SetActiveSilent(false);
				});
		}

		protected virtual void PlayExplodeEffect()
		{

		}

		public void DestroyElement()
		{
			if (Singleton<GameData>.Instance.DestroyFade)
			{
				Destroy(gameObject, 0.3f);
			}
			else
			{
				Destroy(gameObject);
			}
		}

		public bool IsDead()
		{
			return Hp == 0;
		}

		public bool HaveStatus(ElementStatus status)
		{
			// Status is a set of flags, so this is true if any bit is shared.
			return (Status & status) > 0;
		}
		
		public void OnTriggerEnter2D(Collider2D other)
		{
			// Only elements whose Status is exactly Good react to Skill-layer colliders.
			if (other.gameObject.layer == LayerMask.NameToLayer("Skill") && Status == ElementStatus.Good)
			{
				if (other.transform.GetComponentInParent<SkillCollider>() != null)
				{
					if (other.transform.GetComponentInParent<SkillCollider>().CanHurt(this))
					{
						// Star, Jet and Sphere don't damage on contact here; every other skill
						// hurts the element through GameData right away.
						var skill = other.transform.GetComponentInParent<SkillCollider>().skill;
						//立即爆炸
						if (skill != SkillEffect.Star && skill != SkillEffect.Jet && skill != SkillEffect.Sphere)
						{
							Singleton<GameData>.Instance.HurtElements(new Set<Element>() {this},
								other.transform.GetComponentInParent<SkillCollider>().gameObject);
						}						
					}
				}
				else if (other.transform.GetComponentInParent<GodSkillCollider>() != null)
				{
					if (other.transform.GetComponentInParent<GodSkillCollider>().CanHurt(this))
					{
						// GodHammer and GodUFO queue the element through DelayElementAdd, GodTruck
						// damages it right away, and any other skill returns.
						switch (other.transform.GetComponentInParent<GodSkillCollider>().skill)
						{
							case GodSkillEffect.GodHammer:
								SingletonMonoBehaviour<GameController>.Instance.DelayElementAdd(this);
								break;
							case GodSkillEffect.GodTruck:
								Singleton<GameData>.Instance.HurtElements(new Set<Element>() {this},
									other.transform.GetComponentInParent<GodSkillCollider>().gameObject);
								break;
							case GodSkillEffect.GodUFO:
								SingletonMonoBehaviour<GameController>.Instance.DelayElementAdd(this);
								break;	
							default:
								return;
						}
						
					}
				}
			}	
		}

		public void DelayDestroy()
		{
			// Update calls this, so it checks only on every tenth frame. Once DelayTrigger has
			// been called, it starts SkillTrigger(Id, false) on GameController.
			if (Time.frameCount % 10 == 0)
			{
				if (delayTrigger)
				{
					Debug.Log("DelayDestroy");
					SingletonMonoBehaviour<GameController>.Instance.StartCoroutine(
						SingletonMonoBehaviour<GameController>.Instance.SkillTrigger(Id, false)
					);	
				}
			}
			

		}

		public void DelayTrigger()
		{
			delayTrigger = true;
		}

		private void Update()
		{
			DelayDestroy();
		}

		public bool HaveCage()
		{
			return Singleton<GameData>.Instance.HaveCage(Id);
		}
		
		public bool HaveBubble()
		{
			return Singleton<GameData>.Instance.HaveBubble(Id);
		}
		public virtual void OnOperationEnd()
		{

		}

		public virtual bool CanEliminate()
		{
			return false;
		}
		
		public void PlayShakeEffect()
		{
			// Child 0 must carry an Animation that has a "ClickAnim2" clip.
			transform.GetChild(0).GetComponent<Animation>().clip =
				transform.GetChild(0).GetComponent<Animation>().GetClip("ClickAnim2");
			transform.GetChild(0).GetComponent<Animation>().Play();
			ManagerMediator.AudioManager.PlayAudio(AudioId.OnTap, false);

            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_dainjixiaoguo.prefab", true,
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
		
		public void PlayJumpEffect()
		{
			transform.GetChild(0).GetComponent<Animation>().clip =
				transform.GetChild(0).GetComponent<Animation>().GetClip("ClickAnim");
			transform.GetChild(0).GetComponent<Animation>().Play();			
		}

		public ElementType GetElementType()
		{
			// The enum value comes from the class's short name; for example, type Helicopter
			// parses as ElementType.Helicopter. Every concrete subclass needs a member with the
			// same name, or Enum.Parse throws.
			var nameArray = (GetType() + "").Split('.');
			var typeName = nameArray[nameArray.Length - 1];
			return (ElementType) Enum.Parse(typeof(ElementType), typeName);
		}
	}
}
