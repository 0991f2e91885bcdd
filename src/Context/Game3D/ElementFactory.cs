/*
 * Builds board elements and registers them with the GameData singleton. Create copies the
 * prototype element object and names it by its board coordinate. It puts the copy under the brick
 * layer of the given root, adds the component that matches the config's type, and initialises it
 * from the config. It then places the object and stores it in GameData, either at once or in the
 * delayed-replacement set; if the config names a protect type, it also adds a bubble overlay. The
 * typed Create* helpers only build a config and defer to Create. DescendingIdComparer orders
 * elements by Id, highest first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class ElementFactory
    {
        /// <summary>号外</summary>
        public static Element CreateBomb(int id, Vector3 position, Transform parent = null, bool delayReplace = false)
        {
            // Each wrapper builds a config holding only the type and passes its other arguments to
            // Create unchanged, so parent arrives there as root.
            var elementConfig = new ElementConfig(ElementType.Bomb);
            return Create(id, elementConfig, position, parent, delayReplace);
        }

        /// <summary>水平导弹</summary>
        public static Element CreateHorizonMissile(int id, Vector3 position, Transform parent = null, bool delayReplace = false)
        {
            var elementConfig = new ElementConfig(ElementType.MissileHorizon);
            return Create(id, elementConfig, position, parent, delayReplace);
        }

        /// <summary>垂直导弹</summary>
        public static Element CreateVerticalMissile(int id, Vector3 position, Transform parent = null, bool delayReplace = false)
        {
            var elementConfig = new ElementConfig(ElementType.MissileVertical);
            return Create(id, elementConfig, position, parent, delayReplace);
        }

        /// <summary>随机导弹</summary>
        public static Element CreateRandomMissile(int id, Vector3 position, Transform parent = null, bool delayReplace = false)
        {
            // Range(0,100) gives 0 to 99 and the test is <, so horizontal wins rate times in 100.
            // For example, 30 gives 30%, 0 never and 100 always.
            var rate = UnityEngine.Random.Range(0, 100);
            // The rate is read from the current stage on every call, so different stages can
            // weight horizontal and vertical missiles differently.
            var rateMissileHorizon = Singleton<GameData>.Instance.StageInfo.RateMissileHorizon;
            if (rate < rateMissileHorizon)
            {
                return CreateHorizonMissile(id, position, parent, delayReplace);
            }
            return CreateVerticalMissile(id, position, parent, delayReplace);
        }

        /// <summary>球类</summary>
        public static Element CreateSphere(int id, ElementColor color, Vector3 position, Transform parent = null, bool delayReplace = false)
        {
            // Unlike the other wrappers, the sphere config also carries 1 and the caller's color;
            // Sphere.SetUpColor turns Random or Basic into a random concrete color.
            var elementConfig = new ElementConfig(ElementType.Sphere, 1, color);
            return Create(id, elementConfig, position, parent, delayReplace);
        }

        /// <summary>气泡</summary>
        public static Element CreateBubble(int id, BubbleType bubbleType, Vector3 position, Transform root)
        {
            // Makes the overlay drawn on top of an element; it is a separate object from the
            // element, and the same id keys both of them.
            var go = UnityEngine.Object.Instantiate(Utils.PrototypeElement);
            // The overlay copy has no BoxCollider of its own.
            go.RemoveComponent<BoxCollider>();
            // Named by the raw id, while Create names bricks by their coordinate.
            go.name = $"{id}";
            // Vector3.back is (0, 0, -1), so the overlay sits one unit lower on z than the element
            // at the same position.
            go.transform.position = position + Vector3.back;
            // Overlays live under the bubble layer of root, apart from the brick layer that Create
            // uses, so the two layers can be managed on their own.
            go.transform.parent = root.Find(Utils.BubbleLayerName);
            Element target;
            switch (bubbleType)
            {
                case BubbleType.Bubble:
                    target = go.AddComponent<Bubble>();
                    break;
                case BubbleType.Cage:
                    target = go.AddComponent<Cage>();
                    break;
                default:
                    // Create only calls this when ProtectType is above Undefined, so any such
                    // value other than Bubble or Cage ends here with NotSupportedException.
                    throw new NotSupportedException();
            }
            // No config is applied to an overlay, so its texture must be set here directly.
            target.ResetTexture();
            // Stored in GameData's bubble slot for id; the element itself goes in through
            // ReplaceSetElementAt or AddToDelayReplacement in Create.
            Singleton<GameData>.Instance.SetBubbleAt(id, target);
            return target;
        }

        /// <summary>
        /// Root has a null default but is dereferenced with Find, so callers must pass the board
        /// root.
        /// </summary>
        public static Element Create(int id, ElementConfig elementConfig, Vector3 position, Transform root = null, bool delayReplace = false)
        {
            var go = UnityEngine.Object.Instantiate(Utils.PrototypeElement);
            // The object name is the coordinate that GameData derives from id, not the id itself.
            go.name = $"{Singleton<GameData>.Instance.IdToCoord(id)}";
            go.transform.parent = root.Find(Utils.BrickLayerName);
            Element target = null;
            switch (elementConfig.Type)
            {
                case ElementType.NotExist:
                {
                    target = go.AddComponent<NotExist>();
                    break;
                }

                case ElementType.Blank:
                {
                    target = go.AddComponent<Blank>();
                    break;
                }
                
                case ElementType.Bomb:
                {
                    target = go.AddComponent<Bomb>();
                    break;
                }

                case ElementType.TennisBall:
                {
                    target = go.AddComponent<TennisBall>();
                    break;
                }

                case ElementType.Balloon:
                {
                    target = go.AddComponent<Balloon>();
                    break;
                }

                case ElementType.Mussel:
                {
                    target = go.AddComponent<Mussel>();
                    break;
                }

                case ElementType.Jelly:
                {
                    target = go.AddComponent<Jelly>();
                    break;
                }

                case ElementType.DogToy:
                {
                    target = go.AddComponent<DogToy>();
                    break;
                }

                case ElementType.Brick:
                {
                    target = go.AddComponent<Brick>();
                    break;
                }
                
                case ElementType.Chicken:
                {
                    target = go.AddComponent<Chicken>();
                    // These element types adjust the position they receive before it is applied;
                    // Chicken, TrojanHorse, WashingMachine, Helicopter, PoolTable and ColorCrayon
                    // all do this. TrojanHorse, WashingMachine and PoolTable set Size to 4.
                    position = ((Chicken)target).FixPosition(position);
                    break;
                }

                case ElementType.TrojanHorse:
                {
                    target = go.AddComponent<TrojanHorse>();
                    position = ((TrojanHorse)target).FixPosition(position);
                    break;
                }

                case ElementType.WashingMachine:
                {
                    target = go.AddComponent<WashingMachine>();
                    position = ((WashingMachine)target).FixPosition(position);
                    break;
                }

                case ElementType.Helicopter:
                {
                    target = go.AddComponent<Helicopter>();
                    position = ((Helicopter)target).FixPosition(position);
                    break;
                }

                case ElementType.PoolTable:
                {
                    target = go.AddComponent<PoolTable>();
                    position = ((PoolTable)target).FixPosition(position);
                    break;
                }

                case ElementType.ColorCrayon:
                {
                    target = go.AddComponent<ColorCrayon>();
                    position = ((ColorCrayon)target).FixPosition(position);
                    break;
                }

                
                case ElementType.MissileHorizon:
                {
                    target = go.AddComponent<MissileHorizon>();
                    break;
                }

                case ElementType.MissileVertical:
                {
                    target = go.AddComponent<MissileVertical>();
                    break;
                }

                case ElementType.Sphere:
                {
                    target = go.AddComponent<Sphere>();
                    break;
                }

                
                case ElementType.Bulb:
                {
                    target = go.AddComponent<Bulb>();
                    break;
                }

                
                case ElementType.MagicBox:
                {
                    target = go.AddComponent<MagicBox>();
                    break;
                }
                
                case ElementType.SugerBowl:
                {
                    target = go.AddComponent<SugerBowl>();
                    break;
                }

                case ElementType.Sheep:
                {
                    target = go.AddComponent<Sheep>();
                    break;
                }
                
                case ElementType.Doll:
                {
                    target = go.AddComponent<Doll>();
                    break;
                }
                
                case ElementType.Box:
                {
                    target = go.AddComponent<Box>();
                    break;
                }
                
                case ElementType.SteelBox:
                {
                    target = go.AddComponent<SteelBox>();
                    break;
                }
                
                case ElementType.LampBelt:
                {
                    target = go.AddComponent<LampBelt>();
                    break;
                }
                default:
                    // A type with no case here ends in NotImplementedException, so each new
                    // ElementType needs a case.
                    throw new NotImplementedException();
            }
            // The config is applied before the position is set, so AfterInit-style work runs while
            // the object still sits at the prototype's position.
            target.InitWithConfig(elementConfig);
            // Uses the adjusted position, for the types that adjust it.
            go.transform.position = position;
            // With delayReplace the element waits in GameData's delayed-replacement set; otherwise
            // it takes the id's slot right away.
            if (delayReplace)
            {
                Singleton<GameData>.Instance.AddToDelayReplacement(id, target);
            }
            else
            {
                Singleton<GameData>.Instance.ReplaceSetElementAt(id, target);
            }

            if (elementConfig.ProtectType > BubbleType.Undefined)
            {
                // The overlay gets the same id and the final position, so it sits over the element
                // even after the position was adjusted.
                CreateBubble(id, elementConfig.ProtectType, position, root);
            }
            return target;
        }
    }

    /// <summary>
    /// Non-generic comparer for sorts that take IComparer; the objects must be Elements or the cast
    /// throws.
    /// </summary>
    class DescendingIdComparer : IComparer
    {
        public int Compare(object a, object b)
        {
            var element_a = (Element)a;
            var element_b = (Element)b;
            // Subtracting a from b puts higher Ids first: for a=3 and b=7 it returns 4, so a sorts
            // after b.
            return element_b.Id - element_a.Id;
        }
    }
}
