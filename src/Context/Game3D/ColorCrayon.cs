/*
 * An element holding four randomly coloured crayons that it loses one per hit. AfterInit calls
 * SetCrayons, which instantiates the crayon prefab under the Element child and names each crayon
 * after a random colour, with the matching sprite. DoDamage removes a random crayon when the tap
 * colour is Basic, and otherwise removes the crayon named after the tap colour. Only when
 * crayonNum reaches zero does it pass the hit to the base damage step.
 */
using UnityEngine;
using com.bribevex.Common;
using com.bribevex.SDK;
using com.bribevex.SDK.Http;

namespace com.bribevex.Context.Game3D
{
    public class ColorCrayon : FallableElement
    {
        private Transform crayonsTransform;
        /// <summary>
        /// Counts the crayons still standing. It starts at 4 and also sets how many children
        /// SetCrayons names.
        /// </summary>
        private int crayonNum = 4;

        private ColorCrayon() : base()
        {
            Size = 4;
        }

        protected override string GetTextureName()
        {
            // Once Hp is no longer above zero, the sprite switches to a different image.
            if (Hp > 0)
            {
                return "ColorCrayon";
            }
            else
            {
                return "Image_Libi";
            }
        }

        protected override void AfterInit()
        {
            base.AfterInit();
            SetCrayons();
        }

        public void SetCrayons()
        {
            // Children named "1" to "4" are expected. Each is renamed to its colour so that
            // DoDamage can find it by name. Two crayons can draw the same colour, and Find then
            // returns only one of them per hit.
            crayonsTransform = Object.Instantiate<GameObject>(Utils.ColorCrayon).transform;

            crayonsTransform.parent = transform.Find("Element");

            for (int i = 1; i <= crayonNum; ++i)
            {
                var elementColor = Singleton<GameData>.Instance.RandomColor();
                var crayon = crayonsTransform.Find(i.ToString());
                var color = System.Enum.GetName(typeof(ElementColor), elementColor);
                crayon.gameObject.name = color;
                RSpriteLoader.SetSpriteRenderer(crayon.GetComponent<SpriteRenderer>(), string.Format("Crayon_{0}", color), false, null);
            }
        }

        protected override void SetFixedHp()
        {
            Hp = 1;
        }

        public override void DoDamage()
        {
            Transform targetCrayon;
            // A tap of an explodable (Basic) removes an arbitrary crayon; otherwise only a crayon
            // whose name matches the tap colour is removed.
            if (SingletonMonoBehaviour<GameController>.Instance.tapElementColor == ElementColor.Basic)
            {
                // Random.Range with int bounds excludes the upper bound, so the index always falls
                // within the current child count.
                int index = Random.Range(0, crayonsTransform.childCount);
                targetCrayon = crayonsTransform.GetChild(index);
            }
            else
            {
                var color = System.Enum.GetName(typeof(ElementColor), SingletonMonoBehaviour<GameController>.Instance.tapElementColor);
                targetCrayon = crayonsTransform.Find(color);
            }
            // If no crayon matches, the hit changes nothing apart from the zero check below.
            if (targetCrayon != null)
            {
                crayonNum--;
                ManagerMediator.AudioManager.PlayAudio(AudioId.ColorCrayonHurt, true);
                GameObjectHelper.Destroy(targetCrayon.gameObject);
                ResetTextureEffect();
            }
            // Only the last crayon's removal forwards to base.DoDamage, which spends the single
            // Hp.
            if (crayonNum == 0)
            {
                base.DoDamage();
                ManagerMediator.AudioManager.PlayAudio(AudioId.ColorCrayonDestroy, true);
            }
        }
    }
}
