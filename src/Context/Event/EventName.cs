namespace com.bribevex.Context.Event
{
    /// <summary>
    /// Events of EventRouterSingle; each payload is an ArrayList. Where one side fires a name and
    /// the other listens under another with the same payload, the fired name is an alias of the
    /// listened one, so the two meet.
    /// </summary>
    public enum EventName
    {
        /// <summary>Start a level; payload [stage id, ...].</summary>
        Game3D_Start,
        /// <summary>Fired when a level is chosen on the map screen; payload [stage id].</summary>
        LevelUpgrade = Game3D_Start,
        /// <summary>Fired when a level is retried with items; payload [stage id, item flags...].</summary>
        IdiomFillInTheBlank = Game3D_Start,
        /// <summary>Fired by the GM level jump; payload [stage id].</summary>
        Game3D_GoToLevel = Game3D_Start,

        Game3D_Quit_Game,
        Game3D_WIN_DIRECT,
        /// <summary>All targets are done: play the win sequence.</summary>
        Game3D_TargetClear,
        /// <summary>All targets are done: stop input until the next level starts.</summary>
        Game3D_TargetClearButNeedWait,
        /// <summary>Rebuild the board data: drop and refill.</summary>
        Game3D_ReBuild_Data,

        /// <summary>An item skill is armed or disarmed; payload [bool armed, GodSkillEffect].</summary>
        Game3D_GodSkillState,
        Game3D_GodSkillAttempted = Game3D_GodSkillState,
        /// <summary>An armed item skill was used on the board.</summary>
        Game3D_GodSkillTrigger,
        /// <summary>An armed item skill was dropped without use.</summary>
        Game3D_GodSkillEnd,
        /// <summary>Fire an item skill; payload [element id, GodSkillEffect].</summary>
        Game3D_SkillHammer,
        Game3D_SkillCar,
        Game3D_SkillUFO,
        Game3D_SkillLastStep,
        /// <summary>Shuffle the bricks.</summary>
        Game3D_SkillReorder,

        /// <summary>Replace random bricks with the items chosen before the level; payload
        /// [bool[3] missile/bomb/sphere, row to avoid, column to avoid].</summary>
        Game3D_ReplaceBrickWithItem,
        Game3D_Itmes = Game3D_ReplaceBrickWithItem,

        /// <summary>Refresh the guide marks of elements; payload [int[] element ids].</summary>
        Game3D_GuideElementUpdate,
        Game3D_GuideDepend = Game3D_GuideElementUpdate,
        /// <summary>The guide is over; IdiomModel.CheckGuideStep fires it.</summary>
        Game3D_GuideCheckOver = 50,

        /// <summary>Mission progress; payload [MissionType, ...] as IdiomModel.MissionHandler reads it.</summary>
        Game3D_Mission,
        Game3D_OnMissionSuccess = Game3D_Mission,
        Game_Idiom_MissionProgress = Game3D_Mission,
        UpdateMission = Game3D_Mission,
        /// <summary>Claim an achievement's reward; payload [achievement id].</summary>
        Game3D_Mission_Reward,
        ACHIEVEMENT_GETREWARD = Game3D_Mission_Reward,
    }
}
