/*
 * Sits on a god skill's trigger object and records which GodSkillEffect it carries. It decides
 * which board elements that skill may hurt and plays the skill's sound. On Destroy it hands itself
 * to the GameController singleton, which runs DelayElementTriggerGod as a coroutine.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game3D;
using static com.bribevex.ManagerMediator;
using com.bribevex.SDK.Http;
using UnityEngine;

public class GodSkillCollider : MonoBehaviour
{
    public GodSkillEffect skill = GodSkillEffect.None;
    private Animation animation;

    void Start()
    {
        animation = GetComponentInChildren<Animation>();
    }

    public void Destroy()
    {
        // The coroutine is started on the GameController rather than on this object, so Unity
        // keeps running it even if this GameObject is destroyed or disabled.
        SingletonMonoBehaviour<GameController>.Instance.
            StartCoroutine(SingletonMonoBehaviour<GameController>.Instance.DelayElementTriggerGod(skill, gameObject));
    }

    public bool CanHurt(Element element)
    {
        // Bubble and Cage elements are immune. Every other element returns true, and so does null,
        // since a null reference is neither type.
        if (!(element is Bubble) && !(element is Cage))
        {
            return true;
        }
        return false;
    }

    public void AudioPlay()
    {
        // GodSkillEffect.None, or any value not listed here, plays no sound.
        if (skill == GodSkillEffect.GodHammer)
        {
            AudioManager.PlayAudio(AudioId.GodHammer, false);
        }
        else if (skill == GodSkillEffect.GodTruck)
        {
            AudioManager.PlayAudio(AudioId.GodTruck, false);
        }
        else if (skill == GodSkillEffect.GodUFO)
        {
            AudioManager.PlayAudio(AudioId.GodUFO, false);
        }
    }
}
