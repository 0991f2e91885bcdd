namespace com.bribevex.Common
{
    /// <summary>
    /// Where an achievement's GoTo button leads.
    /// </summary>
    public enum GoToType
    {
        GoTo_Battle = 1,
        GoTo_Shop = 2,
    }

    public enum SceneType
    {
        Combat = 1,
    }

    public enum DayType
    {
        Day = 1,
    }

    /// <summary>
    /// Scene ids are the scene table's TemplateIds.
    /// </summary>
    public enum SceneId
    {
    }

    /// <summary>
    /// Languages in the order of the text tables' columns.
    /// </summary>
    public enum LanguageType
    {
        Chinese = 0,
    }
}
