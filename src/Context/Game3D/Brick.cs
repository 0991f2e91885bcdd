/*
 * A coloured brick that the player taps to clear a connected group of bricks of the same colour,
 * where bigger groups turn into special shapes. After a group fills, AfterGroupFullFill picks a
 * shape from the group size. ResetShape stores that shape and reloads the texture that
 * GetTextureName builds from the colour and shape. Tapping a Basic brick just eliminates the
 * group. Tapping any other shape marks the brick Combining, merges the group into it, spawns a
 * bomb, missile or sphere at its position, and then eliminates the group. During elimination,
 * BeforeEliminate adds the neighbours that CanHurt accepts to the shared hurt list.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using Wintellect.PowerCollections;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using com.bribevex.Context.Event;
using com.bribevex.Context.Game.Idiom;

namespace com.bribevex.Context.Game3D
{
    // 砖块
    public class Brick : FallableElement, ITapAble, IHurtAble
    {
        /// <summary>
        /// Set by AfterGroupFullFill or ResetShape. Basic means a plain brick; the shape decides
        /// the tap path, the texture name, whether the brick flies and whether the explode effect
        /// plays.
        /// </summary>
        public BrickShape Shape;

        /// <summary>
        /// After the base setup, the 2D box collider is moved down by 0.05 units. This expects a
        /// BoxCollider2D on this object.
        /// </summary>
        protected override void SetupCollider2D() 
        {
            base.SetupCollider2D();
            GetComponent<BoxCollider2D>().offset = Vector2.down * 0.05f;
        }

        public override void SetUpColor(ElementColor elementColor)
        {
            // Both Random and None get a colour drawn from GameData instead of being
            // kept.
            if (elementColor == ElementColor.Random || elementColor == ElementColor.None)
            { 
                Color = Singleton<GameData>.Instance.RandomColor();
            }
            else
            {
                base.SetUpColor(elementColor);
            }
        }

        /// <summary>
        /// Both parts are enum member names. Enum.GetName returns null for a value that is not a
        /// defined member, and that part of the name then comes out empty.
        /// </summary>
        protected override string GetTextureName()
        {
            var name = System.Enum.GetName(typeof(ElementColor), Color);
            var shape = System.Enum.GetName(typeof(BrickShape), Shape);
            return string.Format("Brick_{0}_{1}", name, shape);
        }

        /// <summary>
        /// Setting Shape alone leaves the old sprite; ResetTexture reads GetTextureName again so
        /// the new shape shows.
        /// </summary>
        public void ResetShape(BrickShape brickShape)
        {
            Shape = brickShape;
            ResetTexture();
        }

        /// <summary>
        /// A group of one cannot be cleared; at least two bricks must be grouped.
        /// </summary>
        public override bool CanEliminate()
        {
            if (Group.Count() < 2)
            {
                return false;
            }
            return true;
        }

        public void OnTap()
        {
            // For any non-Basic shape, the Combining status flag is set before the group starts
            // merging into this brick.
            if (Shape != BrickShape.Basic)
            {
                Status |= ElementStatus.Combining;
                Group.CombineTo(this, () =>
                {
                    // The effects layer is only the fallback parent. Each shape case replaces it
                    // with the new piece's transform, so the combine effect below loads under that
                    // piece.
                    var tran = SingletonMonoBehaviour<GameController>.Instance.EffectsLayer;
                    switch (Shape)
                    {
                        case BrickShape.Bomb:
                            // The new piece takes this brick's Id and is parented to the brick's
                            // grandparent. It scales up to 1.8 times brick scale in 0.06 s. After
                            // a 0.18 s delay it scales back to brick scale over 0.12 s.
                            tran = ElementFactory.CreateBomb(Id, transform.position, transform.parent.parent, true).transform;
                            tran.DOScale(Utils.BrickScale * 1.8f, 0.06f);
                            tran.DOScale(Utils.BrickScale, 0.12f).SetDelay(0.18f);
                            break;
                        case BrickShape.Missile:
                            // On level 2 with guide info set, the missile is horizontal; otherwise
                            // a random missile is made.
                            if (Singleton<IdiomModel>.Instance.CurLevel == 2 && Singleton<IdiomModel>.Instance.GuideInfo != null)
                            {
                                tran = ElementFactory.CreateHorizonMissile(Id, transform.position, transform.parent.parent, true).transform;
                            }
                            else
                            {
                                tran = ElementFactory.CreateRandomMissile(Id, transform.position, transform.parent.parent, true).transform;
                            }
                            tran.DOScale(Utils.BrickScale * 1.8f, 0.06f);
                            tran.DOScale(Utils.BrickScale, 0.12f).SetDelay(0.18f);
                            break;
                        case BrickShape.Sphere:
                            tran = ElementFactory.CreateSphere(Id, Color, transform.position, transform.parent.parent, true).transform;
                            tran.DOScale(Utils.BrickScale * 1.8f, 0.06f);
                            tran.DOScale(Utils.BrickScale, 0.12f).SetDelay(0.18f);
                            break;
                    }
                    ManagerMediator.AudioManager.PlayAudio(AudioId.Combine, false);

                    // Reports one combine of this shape as mission progress before the group is
                    // removed.
                    Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game_Idiom_MissionProgress, new ArrayList { MissionType.CombineBrick, Shape });
                    // Elimination runs inside the combine callback, so the new piece already
                    // exists when the group goes.
                    Group.Eliminate();
                    // The effect is parented to the new piece but copies this brick's position and
                    // rotation. It is destroyed after one second, and nothing happens if loading
                    // fails.
                    RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_hecheng_daodan.prefab", true, tran,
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
                });
            }
            else
            {
                // A Basic brick clears its group at once and spawns nothing.
                Group.Eliminate();
                ManagerMediator.AudioManager.PlayAudio(AudioId.BrickDestroy, false);
            }
        }
        
        protected override bool NeedFly()
        {
            // Only Basic bricks fly to a collection target.
            return Shape == BrickShape.Basic;
        }

        protected override IEnumerator FlyToTarget(int targetId, System.Action callback)
        {
            // Id is cleared to -1, the sort order is raised to 10 and the scale drops to 0.9 of
            // brick scale before the flight.
            Id = -1;
            SetSortLayerOrder(10);
            transform.localScale = Vector3.one * Utils.BrickScale * 0.9f;
            var tarPosition = Utils.GetFlyPositionByTargetId(targetId);
            var beginPosition = transform.position;
            // Keeps the current x and y but takes the target's z.
            transform.position = new Vector3(beginPosition.x, beginPosition.y, tarPosition.z);
            // The path bends through a point 0.35 units sideways and 2 units lower. A brick at x >
            // 0 bends toward negative x (flyDir -1); one at x <= 0 bends toward positive x.
            var flyDir = 1;
            if (transform.position.x > 0)
            {
                flyDir = -1;
            }
            Vector3[] paths = new Vector3[] { new Vector3(transform.position.x + 0.35f * flyDir, transform.position.y - 2f), tarPosition};
            Sequence seq = DOTween.Sequence();
            // The Catmull-Rom path lasts 1.5 s. From 0.5 s the brick shrinks to 0.7 of brick scale
            // while its first child SpriteRenderer fades to half alpha over 1 s, so all three
            // tweens end at 1.5 s.
            seq.Append(transform.DOPath(paths, 1.5f, PathType.CatmullRom));
            seq.Insert(0.5f, transform.DOScale(Utils.BrickScale * 0.7f, 1f));
            seq.Insert(0.5f, GetComponentInChildren<SpriteRenderer>().DOFade(0.5f, 1f));
            yield return seq.WaitForCompletion();
            // Only after the tween completes does this update the target count, run the callback
            // and destroy the object, in that order.
            Singleton<IdiomSignalManager>.Instance.ViewSignalManager.UpdateTargetIdNum.Dispatch(targetId);
            callback();
            GameObjectHelper.Destroy(gameObject);
        }

        /// <summary>
        /// Looks at the neighbour in each RelativePosition direction and adds the ones CanHurt
        /// accepts. hurtList is a set, so a neighbour reached twice is held once.
        /// </summary>
        public override void BeforeEliminate(Set<Element> hurtList)
        {
            base.BeforeEliminate(hurtList);
            Element element = null;
            foreach (var dir in (RelativePosition[])System.Enum.GetValues(typeof(RelativePosition)))
            {
                element = GetRelativeElement(dir);
                if (element != null && CanHurt(element))
                {
                    hurtList.Add(element);
                }
            }
        }

        public bool CanHurt(Element element)
        {
            // 己方伤害
            if (element is Box || element is Balloon || element is DogToy)
            {
                if (MatchedColor(element, this))
                {
                    return true;
                }
            }
            // 无色伤害
            if (element is WashingMachine || element is Bulb || element is PoolTable || element is ColorCrayon || element is MagicBox
            || element is Doll || element is SugerBowl || element is Mussel || element is LampBelt || element is Jelly)
            {
                return true;
            }
            // 笼子伤害
            if (element is Brick && element.HaveCage())
            {
                return true;
            }

            return false;
        }

        protected override void PlayExplodeEffect()
        {
            // Special shapes play no effect here. Basic bricks load a prefab named BrickDestroy
            // followed by the colour's enum string.
            if (Shape != BrickShape.Basic) return;
            RInstancePrefabLoader.Load(string.Concat("Prefabs/Effects/prefab/BrickDestroy", Color, ".prefab"), true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, 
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

        public override bool GroupCompatibleWith(Element other)
        {
            // The base method is still called, but the answer comes only from this check. It is
            // true only for another Brick of the same colour when neither brick has a cage.
            base.GroupCompatibleWith(other);
            if (other is Brick && Color == other.Color && !HaveCage() && !other.HaveCage())
            {
                return true;
            }

            return false;
        }

        public override void AfterGroupFullFill()
        {
            base.AfterGroupFullFill();
            // Checked from the largest size down: 9 or more gives Sphere, 7 to 8 gives Bomb, 5 to
            // 6 gives Missile, and fewer gives Basic. For example, a group of 6 fails the 9 and 7
            // tests and becomes a Missile.
            if (Group.Count() >= 9)
            {
                ResetShape(BrickShape.Sphere);
            }
            else if (Group.Count() >= 7)
            {
                ResetShape(BrickShape.Bomb);
            }
            else if (Group.Count() >= 5)
            {
                ResetShape(BrickShape.Missile);
            }
            else
            {
                ResetShape(BrickShape.Basic);
            }
        }

        public override void DoDamage()
        {
            base.DoDamage();
        }
    }
}
