namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Skill of an explodable element or of a combined group. The value indexes Utils.SkillGo (the
    /// prefabs Skill0 to Skill9): 0 to 5 are the two-piece combos, 6 to 9 the single pieces.
    /// Group.GetExplodeEffect sorts the pieces' effects and reads the first two, so Sphere sorts
    /// before Bomb and Bomb before the missiles.
    /// </summary>
    public enum SkillEffect
    {
        None = -1,
        DoubleSphere = 0,
        SphereBomb = 1,
        SphereMissile = 2,
        DoubleBomb = 3,
        BombMissile = 4,
        DoubleMissile = 5,
        Sphere = 6,
        Bomb = 7,
        MissileHorizontal = 8,
        MissileVertical = 9,
        /// <summary>No prefab; Element.OnTriggerEnter2D leaves its hits to the skill itself.</summary>
        Star = 10,
        /// <summary>No prefab; Element.OnTriggerEnter2D leaves its hits to the skill itself.</summary>
        Jet = 11,
    }
}
