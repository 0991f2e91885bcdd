/*
 * Runs a sphere combo skill. While the trigger overlaps elements, it records the ones it may hurt.
 * Effect then fires a lightning bolt at each recorded element; Sphere shakes the target, while the
 * bomb and missile combos hurt it and spawn a bomb or missile in its place. After the bolts, it
 * plays an end effect, starts GameController's own trigger routine, then hurts the recorded Bricks
 * or fires the spawned items one by one. Destroy finishes the sequence by showing a praise popup
 * with sound, requesting a data rebuild, returning the game to Normal and removing this object.
 * The list of elements must be filled by OnTriggerEnter2D before Effect runs, and skills is filled
 * inside DelayEffect before DelayElementTrigger reads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using com.bribevex.Context.Game3D;
using com.bribevex.Common;
using static com.bribevex.ManagerMediator;
using com.bribevex.Context.Event;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using Wintellect.PowerCollections;

public class SkillCollider : MonoBehaviour
{
    /// <summary>
    /// None matches every color. Any other value makes MatchedColor accept only elements of that
    /// color.
    /// </summary>
    public ElementColor Color;

    /// <summary>
    /// Selects the branch taken in CanHurt, OnTriggerEnter2D, DelayEffect, DelayElementTrigger,
    /// Destroy and AudioPlay.
    /// </summary>
    public SkillEffect skill = SkillEffect.None;
    /// <summary>
    /// Elements that entered the trigger, kept in order of entry. Duplicates are not filtered, so
    /// an element that enters twice is processed twice.
    /// </summary>
    List<Element> elements = new List<Element>();
    /// <summary>
    /// Bombs or missiles spawned in DelayEffect. DelayElementTrigger fires them in the order they
    /// were added.
    /// </summary>
    List<Element> skills = new List<Element>();
    Animation animation;
    void Start()
    {
        Debug.Log("SkillCollider Start skill = " + skill);
        animation = GetComponentInChildren<Animation>();
    }

    public bool MatchedColor(Element src)
    {
        return Color == ElementColor.None || src.Color == Color;
    }
    
    /// <summary>
    /// A Brick of a matching color always passes. For the three sphere skills this is the only case
    /// that passes. For other skills, anything that is not a Bubble, Cage or NotExist also passes,
    /// whatever its color. For example, a blue Brick with Color set to red returns false under
    /// Sphere but true under Bomb.
    /// </summary>
    public bool CanHurt(Element element)
    {
        if(element is Brick && MatchedColor(element))
            return true;
        if(skill!=SkillEffect.Sphere&&skill!=SkillEffect.SphereBomb&&skill!=SkillEffect.SphereMissile){
            if(!(element is Bubble||element is Cage||element is NotExist))
                return true;
        }
        return false;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        Element element = other.GetComponent<Element>();
        // Only elements still in the Exist status are recorded, and only the three sphere skills
        // record them. Every other skill ignores the contact.
        if (null!=element && element.Status == ElementStatus.Exist && CanHurt(element))
        {
            switch (skill)
            {
                case SkillEffect.SphereBomb:
                    elements.Add(element);
                    break;
                case SkillEffect.SphereMissile:
                    elements.Add(element);
                    break;
                case SkillEffect.Sphere:
                    elements.Add(element);
                    break;
            }
        }
    }
    /// <summary>
    /// Starts DelayEffect by its string name, so the coroutine runs on this object and is stopped
    /// if this object is destroyed.
    /// </summary>
    void Effect(){
        StartCoroutine("DelayEffect");
    }

    IEnumerator DelayEffect()
    {
        Debug.Log("--------------------------->DelayEffect");
        // With nothing recorded, the whole bolt sequence is skipped and Destroy runs at once.
        if (elements.Count > 0)
        {
            for (int i = 0; i < elements.Count; i++)
            {
                // Skips entries whose object has been destroyed since it was recorded.
                if (elements[i] != null)
                {
                    // Copied into a local so each callback keeps its own element. Otherwise every
                    // callback would read elements[i] through the shared loop variable i after it
                    // has moved on.
                    Element e = elements[i];
                    RInstancePrefabLoader.Load("Prefabs/Effects/prefab/shandian.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go) =>
                    {
                        if (ok)
                        {
                            GameObject bolt = (GameObject)go;
                            bolt.transform.position = transform.position;
                            // Parenting the bolt to this object lets the child-destroy loop
                            // further down remove it.
                            bolt.transform.parent = transform;
                            bolt.transform.LookAt(e.transform.position);
                            bolt.AddComponent<RendererSortingLayerSetting>().SortingOrder = 3;
                            // lengthScale starts at 0 and tweens over 0.5 s to the negated
                            // distance to the target; for example, a target 3 units away ends at
                            // -3. The hit effect and damage wait for this tween to complete.
                            bolt.transform.Find("shandian").GetComponent<ParticleSystemRenderer>().lengthScale = 0;
                            DOTween.To(() => bolt.transform.Find("shandian").GetComponent<ParticleSystemRenderer>().lengthScale, x => bolt.transform.Find("shandian").GetComponent<ParticleSystemRenderer>().lengthScale = x, (e.transform.position - bolt.transform.position).magnitude * (-1), 0.5f).OnComplete(()=>
                            {
                                RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_xinxin_mingzhong.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok1, hitGo) =>
                                {
                                    if (ok1)
                                    {
                                        GameObject hitEffect = (GameObject)hitGo;
                                        hitEffect.transform.position = e.transform.position;
                                        Destroy(hitEffect, 1f);
                                    }
                                }, false);
                                // Sphere only shakes the element and raises its sorting order
                                // here. The damage is applied later, in DelayElementTrigger.
                                if (skill == SkillEffect.Sphere)
                                {
                                    if (!e.HaveCage())
                                    {
                                        e.transform.DOPunchRotation(new Vector3(0, 0, -30), 10, 5, 1);
                                        e.gameObject.AddComponent<RendererSortingLayerSetting>().SortingOrder = 5;
                                    }
                                }
                                else if (skill == SkillEffect.SphereBomb || skill == SkillEffect.SphereMissile)
                                {
                                    var gameData = Singleton<GameData>.Instance;
                                    Set<Element> targets = new Set<Element>();
                                    // Hurts the element that GameData holds under e.Id, then
                                    // spawns a bomb or missile with the same id at the element's
                                    // position.
                                    targets.Add(Singleton<GameData>.Instance.elements[e.Id]);
                                    gameData.HurtElements(targets, gameObject);

                                    Element spawned;
                                    if (skill == SkillEffect.SphereBomb)
                                        spawned = ElementFactory.CreateBomb(e.Id, e.transform.position, SingletonMonoBehaviour<GameController>.Instance.root, false);
                                    else
                                        spawned = ElementFactory.CreateRandomMissile(e.Id, e.transform.position, SingletonMonoBehaviour<GameController>.Instance.root, false);
                                    spawned.Group = new Group();

                                    spawned.gameObject.AddComponent<RendererSortingLayerSetting>().SortingOrder = 5;
                                    // Pop animation: the item scales to 1.8 times BrickScale in
                                    // 0.06 s, holds for 0.12 s, then scales back over 0.12 s
                                    // starting at 0.18 s.
                                    spawned.transform.DOScale(Utils.BrickScale * 1.8f, 0.06f);
                                    spawned.transform.DOScale(Utils.BrickScale, 0.12f).SetDelay(0.18f);
                                    // skills is filled from this tween callback, so what
                                    // DelayElementTrigger fires depends on these callbacks having
                                    // run before it reads the list.
                                    skills.Add(spawned);
                                }
                            });
                        }
                    }, false);
                    
                    // Bolts are staggered 0.1 s apart. For example, four live elements take 0.4 s
                    // before the 0.5 s wait below.
                    yield return new WaitForSeconds(0.1f);
                }
            }
            Debug.Log("Sphere end");
            
            yield return new WaitForSeconds(0.5f);
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_mofang_jieshu.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok2, go2) =>
            {
                if (ok2)
                {
                    GameObject go = (GameObject)go2;
                    go.transform.position = transform.position;
                    Destroy(go, 1f);
                }
            }, false);
            // Both branches run GameController's DelayElementTrigger on the controller itself, so
            // it keeps running after this object is destroyed. The bomb and missile combos switch
            // to FlashMoment first.
            if (skill == SkillEffect.Sphere)
            {
                SingletonMonoBehaviour<GameController>.Instance.StartCoroutine(SingletonMonoBehaviour<GameController>.Instance.DelayElementTrigger(skill));
            }
            else if (skill == SkillEffect.SphereBomb || skill == SkillEffect.SphereMissile)
            {
                SingletonMonoBehaviour<GameController>.Instance.ChangeGameState(GameStates.FlashMoment, true);
                SingletonMonoBehaviour<GameController>.Instance.StartCoroutine(SingletonMonoBehaviour<GameController>.Instance.DelayElementTrigger(skill));
            }
            // Removes the bolts parented here, along with any other children of this object.
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            yield return new WaitForSeconds(0.5f);
            // Runs this class's DelayElementTrigger inline, so DelayEffect resumes only after it
            // finishes. That includes the 0.5 s wait after each spawned item.
            yield return  DelayElementTrigger();
            yield return new WaitForSeconds(0.5f);
            

        }
        // Reached whether or not any elements were recorded.
        Destroy();
    }

    /// <summary>
    /// Shows a praise popup and sound chosen by the skill; skills not listed get neither. It then
    /// fires the data-rebuild event, sets the state to Normal and destroys this object. Each popup
    /// is placed at the world origin, copies this object's rotation and is removed after 1 s.
    /// </summary>
    public void Destroy()
    {
        if (skill == SkillEffect.DoubleSphere)
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_tishizi_awsome.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1) =>
            {
                if (ok)
                {
                    GameObject go = (GameObject)go1;
                    go.transform.eulerAngles = transform.eulerAngles;
                    go.transform.position = Vector3.zero;
                    Destroy(go, 1f);
                }
            }, false);
            AudioManager.PlayAudio(AudioId.Awsome);
        }
        else if (skill == SkillEffect.SphereBomb || skill == SkillEffect.SphereMissile)
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_tishizi_amazing.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1) =>
            {
                if (ok)
                {
                    GameObject go = (GameObject)go1;
                    go.transform.eulerAngles = transform.eulerAngles;
                    go.transform.position = Vector3.zero;
                    Destroy(go, 1f);
                }
            }, false);
            AudioManager.PlayAudio(AudioId.Amazing);
        }
        else if (skill == SkillEffect.DoubleBomb || skill == SkillEffect.BombMissile)
        {
            if (skill == SkillEffect.DoubleBomb)
            {
                // Only DoubleBomb shakes the camera: for 1 s, with strength 0.5, vibrato 10 and
                // randomness 90.
                Camera.main.transform.DOShakePosition(1, 0.5f, 10, 90, false);
            }
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_tishizi_lovely.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1) =>
            {
                if (ok)
                {
                    GameObject go = (GameObject)go1;
                    go.transform.eulerAngles = transform.eulerAngles;
                    go.transform.position = Vector3.zero;
                    Destroy(go, 1f);
                }
            }, false);
            AudioManager.PlayAudio(AudioId.Lovely);
        }
        else if (skill == SkillEffect.DoubleMissile)
        {
            RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_tishizi_nice.prefab", true, SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1) =>
            {
                if (ok)
                {
                    GameObject go = (GameObject)go1;
                    go.transform.eulerAngles = transform.eulerAngles;
                    go.transform.position = Vector3.zero;
                    Destroy(go, 1f);
                }
            }, false);
            AudioManager.PlayAudio(AudioId.Nice);
        }
        Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data);
        SingletonMonoBehaviour<GameController>.Instance.ChangeGameState(GameStates.Normal);
        Destroy(gameObject);
    }


    /// <summary>
    /// For Sphere, hurts each recorded Brick in turn with no waits. For the bomb and missile
    /// combos, calls DelayTrigger on each live spawned item and waits 0.5 s after each one, so
    /// three items take 1.5 s. Any other skill yields nothing and ends at once.
    /// </summary>
    public IEnumerator DelayElementTrigger()
    {
        if (skill == SkillEffect.Sphere)
        {
            if (elements.Count > 0)
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    if (elements[i] != null)
                    {
                        if (elements[i] is Brick)
                        {
                            var gameData = Singleton<GameData>.Instance;
                            Set<Element> targets = new Set<Element>();
                            targets.Add(elements[i]);
                            gameData.HurtElements(targets, gameObject);
                        }
                    }
                }
            }
        }
        else if(skill == SkillEffect.SphereBomb || skill == SkillEffect.SphereMissile)
        {
            if (skills.Count > 0)
            {
                Debug.Log("skills======" + skills.Count);
                Debug.Log(skills);
                for (int i = 0; i < skills.Count; i++)
                {
                    Debug.Log(skills[i]);
                    if (skills[i] != null)
                    {
                        skills[i].DelayTrigger();
                        yield return new WaitForSeconds(0.5f);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Plays the sound for the current skill. Bomb and the two missile skills pass an extra true
    /// flag, and None or any skill not listed plays nothing.
    /// </summary>
    public void AudioPlay()
    {
        if (skill == SkillEffect.DoubleSphere)
        {
            AudioManager.PlayAudio(AudioId.DoubleSphere);
        }
        else if (skill == SkillEffect.SphereBomb)
        {
            AudioManager.PlayAudio(AudioId.SphereBomb);
        }
        else if (skill == SkillEffect.SphereMissile)
        {
            AudioManager.PlayAudio(AudioId.SphereMissile);
        }
        else if (skill == SkillEffect.DoubleBomb)
        {
            AudioManager.PlayAudio(AudioId.DoubleBomb);
        }
        else if (skill == SkillEffect.BombMissile)
        {
            AudioManager.PlayAudio(AudioId.BombMissile);
        }
        else if (skill == SkillEffect.DoubleMissile)
        {
            AudioManager.PlayAudio(AudioId.DoubleMissile);
        }
        else if (skill == SkillEffect.Sphere)
        {
            AudioManager.PlayAudio(AudioId.Sphere);
        }
        else if (skill == SkillEffect.Bomb)
        {
            AudioManager.PlayAudio(AudioId.Bomb , true);
        }
        else if(skill == SkillEffect.MissileHorizontal)
        {
            AudioManager.PlayAudio(AudioId.MissileHorizontal , true);
        }
        else if (skill == SkillEffect.MissileVertical)
        {
            AudioManager.PlayAudio(AudioId.MissileVertical , true);
        }
    }
}
