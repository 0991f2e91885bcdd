/*
 * An explodable element that uses the fixed texture name Bomb and reports SkillEffect.Bomb as its
 * skill effect.
 */
using com.bribevex.Common;
using com.bribevex.Context.Game;
using UnityEngine;

namespace com.bribevex.Context.Game3D
{
    public class Bomb : ExplodeAbleElement
    {

        protected override string GetTextureName()
        {
            return "Bomb";
        }


        public override SkillEffect GetSkillEffect()
        {
            return SkillEffect.Bomb;
        }
    }

}
