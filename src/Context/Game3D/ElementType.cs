namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// Kind of a board cell, as the maps (ElementConfig.Type), the stage table
    /// (GenNotBrickElements) and the target table (ElementType) store it as an int. Each concrete
    /// Element class has the member of its own name: Element.GetElementType and
    /// GameData.OnOperationStart parse the class name into this enum. 0 is Blank, which a stage
    /// table entry of 0 never generates.
    /// </summary>
    public enum ElementType
    {
        /// <summary>A cell covered by a 2x2 element anchored elsewhere; only saved snapshots use it.</summary>
        Ignore = -2,
        /// <summary>A hole in the board: nothing is drawn, nothing falls into it.</summary>
        NotExist = -1,
        /// <summary>An empty cell that the next rebuild fills.</summary>
        Blank = 0,
        Brick = 1,
        Bomb = 2,
        MissileHorizon = 3,
        MissileVertical = 4,
        Sphere = 5,
        Balloon = 6,
        Box = 7,
        SteelBox = 8,
        Bubble = 9,
        Cage = 10,
        Bulb = 11,
        Chicken = 12,
        ColorCrayon = 13,
        Doll = 14,
        Helicopter = 15,
        Jelly = 16,
        LampBelt = 17,
        MagicBox = 18,
        Mussel = 19,
        PoolTable = 20,
        Sheep = 21,
        SugerBowl = 22,
        TennisBall = 23,
        TrojanHorse = 24,
        WashingMachine = 25,
        /// <summary>Numbered as DogToy's own comment gives it.</summary>
        DogToy = 57,
    }
}
