/*
 * Vertical missile element, with its own texture and the vertical missile skill effect.
 */
using com.bribevex.Context.Game3D;

namespace com.bribevex.Context.Game3D
{
    public class MissileVertical : Missile
    {
        protected override string GetTextureName()
        {
            return "Missile_Vertical";
        }

        public override SkillEffect GetSkillEffect()
        {
            return SkillEffect.MissileVertical;
        }
    }
}
