namespace com.bribevex.Common
{
    /// <summary>
    /// Ids of the text_dict table's rows. Rows 20000-20004 and 20005-20009 (the god skills' names
    /// and descriptions) are read by number.
    /// </summary>
    public enum TextDictType
    {
        BGName = 1,
        DontPassAllLevel = 2,
        GetRedPacketCondition = 3,
        GetTiLi = 4,
        GoldNoEnough = 5,
        GuideDesc1 = 6,
        GuideDesc2 = 7,
        GuideDesc3 = 8,
        LookVideoGetTiLi = 9,
        LookVideoGetTiLiHint = 10,
        NotEnoughSilverCoin = 11,
        Percent = 12,
        PhoneNotLuckNumDes = 13,
        PhoneOpenRedPacketNumTaskDes = 14,
        PhoneProgressExchangeDes = 15,
        PhoneReceivedTitle = 16,
        PhoneResidueDegreeTitle = 17,
        PhoneVideoLuckTitle = 18,
        PhoneVideoTaskDes = 19,
        RoleName = 20,
        TiLiAlreadyFull = 21,
        TiLiFull = 22,
        TiLiUseUp = 23,
        TurnTip = 24,
        TurntablOutOfTimes = 25,
        Yuan = 26,
    }
}
