/*
 * An element of Size 4 that damage never destroys; it is collected when its y coordinate reaches
 * 0. After each base delay it checks that coordinate. At 0 it updates the target for its type and
 * colour, plays a sound and flies there. The fly callback removes it from GameData, destroys the
 * object, asks for a data rebuild and clears the FlyUp flag.
 */
using System.Collections;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.Context.Event;

namespace com.bribevex.Context.Game3D
{
    public class Chicken : FallableElement
    {
        public Chicken() : base()
        {
            Size = 4;
        }

        protected override void SetFixedHp()
        {
            Hp = -1;
        }

        protected override string GetTextureName()
        {
            return "Chicken";
        }

        protected override IEnumerator Delay()
        {
            yield return base.Delay();
            if (Singleton<GameData>.Instance.IdToCoord(Id).y == 0)
            {
                // The target id comes from the element type and colour, each cast to int.
                var targetId = Utils.GetTargetIdByTypeAndColor((int)GetElementType(), (int)Color);
                Singleton<GameData>.Instance.UpdateTarget(targetId);
                ManagerMediator.AudioManager.PlayAudio(AudioId.ChickenDestroy, true);
                TryFlyToTarget(() =>
                {
                    Singleton<GameData>.Instance.RemoveElementById(Id);
                    GameObjectHelper.Destroy(gameObject);

                    // The rebuild is requested after the chicken has left GameData, so the rebuilt
                    // data no longer includes it.
                    Singleton<EventRouterSingle>.Instance.Trigger(EventName.Game3D_ReBuild_Data, null);
                    Status &= ~ElementStatus.FlyUp;
                });
            }
        }
    }
}
