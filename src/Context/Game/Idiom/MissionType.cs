namespace com.bribevex.Context.Game.Idiom
{
    /// <summary>
    /// What an achievement counts. The value is the achievement table's MissionType column, and
    /// mission events carry the member first (IdiomModel.MissionHandler). IdiomModel.StageClear
    /// also credits table type 3 with the stars of every clear (the same count as Collect_Star) and
    /// type 6 with three-star clears, and AchievementUIView shows type 8 as the gold held; those two
    /// have no member because the code names them only by number.
    /// </summary>
    public enum MissionType
    {
        /// <summary>Clearing the level in Param1; payload [type, level, stars].</summary>
        Stage_Clear_Single = 1,
        /// <summary>Using the item in Param1 in a level; payload [type, item id].</summary>
        Use_Item_In_Game = 2,
        /// <summary>Stars collected; payload [type, stars].</summary>
        Collect_Star = 3,
        /// <summary>Combining a group into the brick shape in Param1; payload [type, BrickShape].</summary>
        CombineBrick = 4,
        /// <summary>Starting a level with items chosen beforehand; payload [type].</summary>
        Use_Item_Before_Game = 5,
        Buy_Energy = 7,
        Open_Chest = 9,
    }
}
