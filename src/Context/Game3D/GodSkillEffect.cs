namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// The item skills of the level screen. The value is the item slot (0 to 4, in the order of the
    /// view's icons: hammer, cart, UFO, dice, step back) and indexes Utils.GodSkillGo (the prefabs
    /// GodSkill0 to GodSkill4).
    /// </summary>
    public enum GodSkillEffect
    {
        None = -1,
        GodHammer = 0,
        GodTruck = 1,
        GodUFO = 2,
        GodReorder = 3,
        GodLastStep = 4,
    }
}
