namespace com.bribevex.Common
{
    /// <summary>
    /// The sorting layers of the UI canvases, bottom to top; a canvas names its layer by the
    /// member's name. A popup goes one layer above the screen below it, from Default up to
    /// ToolTips.
    /// </summary>
    public enum SortingLayerType
    {
        Invalid = -1,
        Default,
        DefaultPlus1,
        DefaultPlus2,
        DefaultPlus3,
        DefaultPlus4,
        ToolTips,
    }
}
