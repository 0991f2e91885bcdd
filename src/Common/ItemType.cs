namespace com.bribevex.Common
{
    /// <summary>
    /// Item ids of the item table that the code treats specially (an id is cast to this type).
    /// </summary>
    public enum ItemType
    {
        GOLD = 1,
        RED_PACK = 2,
        ENERGY_SMALL = 7,
        ENERGY_MIDDLE = 15,
        ENERGY_BIG = 16,
        SILVERCOIN = 17,
        ENERGY_FULL = 18,
        ENERGY_FULL_2HOUR = 19,
        RED_PACK_CHIP = 20,
        PHONE_CHIP = 21,
    }
}
