/*
 * Holds a queue of linked board elements and runs group actions on them. GetExplodeEffect merges
 * the members' skill effects and colours into one effect and colour pair. CombineTo animates the
 * members flying into a chosen element, using GameController's coroutine, and then invokes a
 * callback. Eliminate flags the members, collects them into DamageList together with whatever
 * their BeforeEliminate adds, and hands that set to GameData. Tips flashes each member's sprite.
 * Every action iterates the Elements queue filled by Add.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using DG.Tweening;
using UnityEngine;
using Wintellect.PowerCollections;

namespace com.bribevex.Context.Game3D
{
    public delegate void AfterCombine();
    
    /// <summary>
    /// 方块组,包含关联的方块
    /// </summary>
    public class Group
    {
        /// <summary>
        /// 将方块放入组中
        /// </summary>
        /// <param name="element"></param>
        public void Add(Element element)
        {
            Elements.Enqueue(element);
        }

        public void AfterFullFill()
        {
            foreach (Element element in Elements)
            {
                element.AfterGroupFullFill();
            }
        }

        /// <summary>
        /// 计算爆炸效果
        /// </summary>
        /// <typeparam name="T">为ExplodeAbleElement的子类</typeparam>
        /// <returns>索引0为炸弹效果SkillEffect; 索引1为颜色ElementColor</returns>
        public int[] GetExplodeEffect<T>() where T : ExplodeAbleElement
        {
            // The set keeps each non-Basic colour once, so the group gets a specific colour only
            // when exactly one distinct colour is present.
            Set<ElementColor> colorSet = new Set<ElementColor>();
            //遍历所有元素, 记录要爆炸的元素的特殊技能
            var effectList = new List<SkillEffect>();
            foreach (Element element in Elements)
            {
                if (!(element is T))
                {
                    throw new NotSupportedException();
                }
                T tElement = element as T;
                SkillEffect effect = tElement.GetSkillEffect();
                effectList.Add(effect);

                if (element.Color != ElementColor.Basic)
                {
                    colorSet.Add(element.Color);
                }

                // Every member processed here is deactivated, so calling this method switches off
                // the whole group.
                tElement.isActive = false;
            }

            // 根据特殊技能进行排序
            effectList.Sort();
            // 按照优先级判断技能
            SkillEffect finalEffect = SkillEffect.None;
            // With two or more effects, only the first two after sorting by the enum's numeric
            // order are compared. For example, a sorted [Sphere, Sphere, Bomb] gives DoubleSphere,
            // and a first pair that matches no rule leaves None. An empty group fails at
            // effectList[0].
            if (effectList.Count == 1)
            {
                finalEffect = effectList[0];
            }
            else if (effectList[0] == SkillEffect.Sphere)
            {
                if (effectList[1] == SkillEffect.Sphere)
                {
                    finalEffect = SkillEffect.DoubleSphere;
                }
                else if (effectList[1] == SkillEffect.Bomb)
                {
                    finalEffect = SkillEffect.SphereBomb;
                }
                else if (effectList[1] == SkillEffect.MissileHorizontal || effectList[1] == SkillEffect.MissileVertical)
                {
                    finalEffect = SkillEffect.SphereMissile;
                }
            }
            else if (effectList[0] == SkillEffect.Bomb)
            {
                if (effectList[1] == SkillEffect.Bomb)
                {
                    finalEffect = SkillEffect.DoubleBomb;
                }
                else if (effectList[1] == SkillEffect.MissileHorizontal || effectList[1] == SkillEffect.MissileVertical)
                {
                    finalEffect = SkillEffect.BombMissile;
                }
            }
            else if (effectList[0] == SkillEffect.MissileHorizontal || effectList[0] == SkillEffect.MissileVertical)
            {
                if (effectList[1] == SkillEffect.MissileHorizontal || effectList[1] == SkillEffect.MissileVertical)
                {
                    finalEffect = SkillEffect.DoubleMissile;
                }
            }

            // 颜色
            ElementColor finalColor = ElementColor.Basic;
            // For example, two members of one colour plus a Basic member give that colour, while
            // two different non-Basic colours leave Basic.
            if (colorSet.Count == 1)
            {
                finalColor = colorSet.ToArray()[0];
            }

            return new[] {(int) finalEffect, (int) finalColor};
        }


        public override string ToString()
        {
            string str = "";

            foreach (Element item in Elements)
            {
                // Each name is followed by a comma, so two members give "a,b," and an empty group
                // gives an empty string.
                str += item.gameObject.name + ",";
            }

            return str;
        }

        public int Count() {
            return this.Elements.Count;
        }

        /// <summary>
        /// 合成操作，使方块移动来实现对点击方块的合成
        /// </summary>
        /// <param name="element"></param>
        public void CombineTo(Element element, AfterCombine cb)
        {
            // Group is not a MonoBehaviour, so it uses the GameController singleton to host the
            // coroutine.
            SingletonMonoBehaviour<GameController>.Instance.StartCoroutine(this.CombineTogether(element, cb));
        }
        
        private IEnumerator CombineTogether(Element target, AfterCombine cb)
        {
            // Members first drift away from the target by 0.2 of their grid offset over a fifth of
            // flyTime (0.16 s), then move onto it in 0.06 s, so cb fires about 0.22 s after the
            // call.
            float flyTime = 0.8f;

            //播放飞行动画
            foreach (var e in Elements)
            {
                if (e != target)
                {
                    var offsetx = e.Coord.x - target.Coord.x;
                    var offsety = e.Coord.y - target.Coord.y;
                    e.transform.DOMove(e.transform.position + new Vector3(offsetx, offsety, 0) * 0.2f,flyTime/5);
                    e.Status |= ElementStatus.Combining;
                }

                // Every member that is not an ExplodeAbleElement, the target included, gets sort
                // order 10 and a child glow sprite at order 2, scaled 1.2 and centred on it.
                if (!(e is ExplodeAbleElement))
                {
                    e.SetSortLayerOrder(10);
                    var fg = new GameObject();
                    var sp = fg.AddComponent<SpriteRenderer>();
                    sp.sortingOrder = 2;
                    RSpriteLoader.SetSpriteRenderer(sp, SpriteId.Brick_Glow);
                    fg.transform.parent = e.transform;
                    fg.transform.localScale = Vector3.one * 1.2f;
                    fg.transform.localPosition = Vector3.zero;
                }
            }

            yield return new WaitForSeconds(flyTime / 5);

            foreach (var e in Elements)
            {
                if (e != target)
                {
                    e.transform.DOMove(target.transform.position, 0.06f);
                    e.Status |= ElementStatus.Combining;
                }
            }

            yield return new WaitForSeconds(0.06f);

            cb();
        }

        /// <summary>
        /// 爆炸执行操作
        /// </summary>
        public void Eliminate()
        {
            bool hasBrick = false;
            
            // Each member is flagged and added to DamageList before its BeforeEliminate receives
            // that set, so each call sees the members gathered so far, and all are hurt in a
            // single HurtElements call.
            foreach (Element element in Elements)
            {
                if (element is Brick)
                {
                    hasBrick = true;
                }
                element.Status |= ElementStatus.Combining;
                DamageList.Add(element);
                element.BeforeEliminate(DamageList);
            }
            
            Singleton<GameData>.Instance.HurtElements(DamageList);

            // The rebuild event fires only when at least one member is a Brick, and it is sent an
            // empty argument list.
            if (hasBrick)
            {
                Singleton<Event.EventRouterSingle>.Instance.Trigger(Event.EventName.Game3D_ReBuild_Data, new ArrayList());
            }
        }

        /// <summary>
        /// Each member gets its own sequence of four colour tweens on the first SpriteRenderer
        /// found on it or its children: grey over 0.3 s, white over 0.2 s, then the same again, for
        /// 1 s in total.
        /// </summary>
        public void Tips() {
            float time = 1f;
            Color startColor=new Color(150f / 255f, 150f / 255f, 150f / 255f);
            Color endColor=new Color(1f,1,1);
           
            foreach (Element element in Elements)
            {  
                Sequence sequence =DOTween.Sequence();
                sequence.Append(element.gameObject.GetComponentInChildren<SpriteRenderer>().DOColor(startColor, time*0.3f));
                sequence.Append(element.gameObject.GetComponentInChildren<SpriteRenderer>().DOColor(endColor, time/5f));
                sequence.Append(element.gameObject.GetComponentInChildren<SpriteRenderer>().DOColor(startColor, time*0.3f));
                sequence.Append(element.gameObject.GetComponentInChildren<SpriteRenderer>().DOColor(endColor, time/5f));
            }
        }
        public Queue<Element> Elements = new Queue<Element>();
        public Set<Element> DamageList = new Set<Element>();
        public int CombineNum = 1;
    }
}
