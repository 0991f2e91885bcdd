/*
 * Every hit shakes the box. While target 14 is still open, each hit also counts toward it, plays
 * an effect and a sound, and spawns a Fish at the box that is sent to that target's fly position.
 */
using com.bribevex.Context.Game3D.Item;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
	public class MagicBox : Element
	{
		protected override string GetTextureName()
		{
			return "MagicBox";
		}
		
		public override void DoDamage()
		{
			base.DoDamage();
			PlayShakeEffect();
			// Once target 14 is clear, hits only shake the box.
			if (!Singleton<GameData>.Instance.IsTargetClear(14))
			{
				Singleton<GameData>.Instance.UpdateTarget(14);
				Debug.LogFormat("扔一个骨头上去");
				RInstancePrefabLoader.Load("Prefabs/Effects/prefab/vfx_mofadai.prefab", true,
					SingletonMonoBehaviour<GameController>.Instance.EffectsLayer, (ok, go1) =>
					{
						if (ok)
						{
							GameObject effect = (GameObject)go1;
							effect.transform.eulerAngles = transform.eulerAngles;
							effect.transform.position = transform.position;
							Destroy(effect, 1.2f);
						}
					}, false);

                ManagerMediator.AudioManager.PlayAudio(AudioId.MagicBoxHurt, true);
				// The fish starts at the box centre as its child, and its TargetPos uses the same
				// target id that was just updated.
				GameObject fish = Instantiate(Utils.Fish);
				fish.transform.parent = transform;
				fish.transform.localPosition = Vector3.zero;
				int targetId = 14;
				fish.GetComponent<Fish>().TargetPos = Utils.GetFlyPositionByTargetId(targetId);
			}
		}

		protected override bool NeedFly()
		{
			return false;
		}
	}
}
