using System.Collections.Generic;

/// <summary>
/// One link-up level: the board size, which cells of the board hold items (the pattern), the item
/// ids that may be laid, the highest link degree, and per patch level how many links of each
/// degree to lay.
/// </summary>
public class BarrierData
{
    public int horizontalMax;
    public int verticalMax;
    public int maxDegree;
    public int[] items;
    // Indexed [x].patches[y], like LinkBoard.board.
    public BoardColumnData[] boardColumn;
    // At most one entry per patch level.
    public PatchAreaData[] areaData;
}

public class BoardColumnData
{
    public BoardPatchData[] patches;
}

public class BoardPatchData
{
    public bool inPattern;
}

/// <summary>
/// The links wanted for the patches of one level, one entry per link degree.
/// </summary>
public class PatchAreaData
{
    public int level;
    public LinkDegreeData[] degreeDatas;
}

/// <summary>
/// How many links of this degree to lay: at least minCount, at most maxCount.
/// </summary>
public class LinkDegreeData
{
    public int degree;
    public int minCount;
    public int maxCount;
}

/// <summary>
/// The route of a link: straight, with one turn (cross), or with two turns (parallel).
/// </summary>
public enum LinkType
{
    Direct,
    Cross,
    Parallel
}

/// <summary>
/// Available: both tiles are there and link now. Unavailable: both are there but blocked.
/// Remain: one tile is gone. Vanish: both are gone.
/// </summary>
public enum LinkState
{
    Available,
    Unavailable,
    Remain,
    Vanish
}

public static class LinkUpUtil
{
    public static void swapLink(List<Link> links, int index1, int index2)
    {
        Link link = links[index1];
        links[index1] = links[index2];
        links[index2] = link;
    }

    public static void swapLinkPoint(List<LinkPoint> points, int index1, int index2)
    {
        LinkPoint point = points[index1];
        points[index1] = points[index2];
        points[index2] = point;
    }
}
