using System;

namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// One cell of a MapConfig, e.g. {"Type":1,"Hp":1,"Color":2,"ProtectType":1} for a yellow
    /// brick under a bubble. Enums are stored as ints; a field left out keeps its default: one hp,
    /// no colour (a brick then gets a random one) and no cover.
    /// </summary>
    [Serializable]
    public class ElementConfig
    {
        public ElementType Type;
        /// <summary>Starting hp; -1 is an element that damage does not end.</summary>
        public int Hp = 1;
        public ElementColor Color = ElementColor.None;
        public BubbleType ProtectType = BubbleType.Undefined;

        public ElementConfig()
        {
        }

        public ElementConfig(ElementType type, int hp = 1, ElementColor color = ElementColor.None,
            BubbleType protectType = BubbleType.Undefined)
        {
            Type = type;
            Hp = hp;
            Color = color;
            ProtectType = protectType;
        }
    }
}
