namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// What a brick turns its group into when tapped, set from the group size (Brick.AfterGroupFullFill:
    /// 5 a missile, 7 a bomb, 9 a sphere). The name is part of the brick's sprite ("Brick_Red_Bomb"),
    /// and the value is the Param1 of combine-brick missions.
    /// </summary>
    public enum BrickShape
    {
        Basic = 0,
        Missile = 1,
        Bomb = 2,
        Sphere = 3,
    }
}
