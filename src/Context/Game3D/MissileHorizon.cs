/*
 * Horizontal missile element, with its own texture and the horizontal missile skill effect.
 */
using com.bribevex.Context.Game3D;

namespace com.bribevex.Context.Game3D
{
    public class MissileHorizon : Missile
    {
        protected override string GetTextureName()
        {
            return "Missile_Horizon";
        }

        public override SkillEffect GetSkillEffect()
        {
            return SkillEffect.MissileHorizontal;
        }
    }
}
