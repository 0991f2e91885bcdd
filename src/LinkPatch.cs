/*
 * Represents one cell of the LinkBoard grid, with its point, item flag and id, current degree and
 * patch level. initItem marks cells in BarrierData's pattern as items at the maximum degree and
 * registers them with the point cache. Levels are then set in two passes: fixFirstLevel puts item
 * cells that have a non-item neighbour at level 1 and the rest at 3. fixSecondLevel moves level-3
 * cells next to a level-1 cell to level 2 and registers the others at 3.
 */
using UnityEngine;

public class LinkPatch {

    public LinkPoint linkPoint { get; set; }
    public int level { get; set; }
    public int degree { get; set; }
    public int[,] degreeCount { get; set; }
    public int itemId { get; set; }
    public bool hasItem { get; set; } = false;
    public static int PatchLevelTotal = 3;

    public void init(LinkBoard linkBoard) {
        degreeCount = new int[2, linkBoard.linkCache.maxDegree];
        level = 0;
    }

    public void initItem(LinkBoard linkBoard, BarrierData barrierData) {
        if (barrierData.boardColumn[linkPoint.x].patches[linkPoint.y].inPattern) {
            hasItem = true;
            degree = linkBoard.linkCache.maxDegree;
            linkBoard.updateDegree(linkPoint, false, degree, 0);

            linkBoard.pointCache.addItemPoint(linkPoint);
        }
    }

    /// <summary>
    /// Neighbours are indexed in the order x-1, x+1, y-1, y+1, with no bounds checks. The board
    /// must therefore hold a cell at each of those indices around any patch passed in.
    /// </summary>
    public LinkPatch[] selectNeighbors(LinkBoard linkBoard) {
        LinkPatch[] neighbors = new LinkPatch[4];
        // x - 1.
        neighbors[0] = linkBoard.board[linkPoint.x - 1, linkPoint.y];
        // x + 1.
        neighbors[1] = linkBoard.board[linkPoint.x + 1, linkPoint.y];
        // y - 1.
        neighbors[2] = linkBoard.board[linkPoint.x, linkPoint.y - 1];
        // y + 1.
        neighbors[3] = linkBoard.board[linkPoint.x, linkPoint.y + 1];
        return neighbors;
    }

    public void fixSecondLevel(LinkBoard linkBoard) {
        // Only cells left at level 3 by fixFirstLevel get past this check. Every fixFirstLevel
        // call must finish first, because this test reads the neighbours' level 1.
        if (level <= 1) {
            return;
        }

        LinkPatch[] neighbors = selectNeighbors(linkBoard);
        foreach (LinkPatch neighbor in neighbors) {
            if (neighbor.level == 1) {
                level = 2;

                linkBoard.pointCache.addPatchLevelPoint(2, this.linkPoint);
                return;
            }
        }

        level = 3;
        linkBoard.pointCache.addPatchLevelPoint(3, this.linkPoint);
    }

    public void fixFirstLevel(LinkBoard linkBoard) {
        // Cells without items get level 0 and are not registered in any level list.
        if (!hasItem) {
            level = 0;
            return;
        }

        LinkPatch[] neighbors = selectNeighbors(linkBoard);
        foreach (LinkPatch neighbor in neighbors) {
            if (!neighbor.hasItem) {
                level = 1;

                linkBoard.pointCache.addPatchLevelPoint(1, this.linkPoint);
                return;
            }
        }

        // Item cells fully surrounded by other item cells are not registered here; fixSecondLevel
        // registers them as level 2 or 3.
        level = 3;
    }

    public LinkDesc isLinkNormal(LinkBoard linkBoard, LinkPoint other, int degree) {
        LinkDesc linkDesc = new LinkDesc();
        linkDesc.points = new LinkPoint[2];
        linkDesc.points[0] = linkPoint;
        linkDesc.points[1] = other;

        // Coaxial pairs try a direct link and then a parallel one; other pairs try a cross link
        // and then a parallel one. The first legal check wins, and the desc's legal flag reports
        // the outcome.
        if (linkBoard.isLinkCoaxial(linkPoint, other)) {
            linkBoard.isDirectLinkNormal(linkDesc, degree);
            
            if (linkDesc.legal) {
                return linkDesc;                
            }

            linkBoard.isParallelLinkNormal(linkDesc, degree);

            if (linkDesc.legal) {
                return linkDesc;
            }
            return linkDesc;
        }

        linkBoard.isCrossLinkNormal(linkDesc, degree);

        if (linkDesc.legal) {
            return linkDesc;
        }

        linkBoard.isParallelLinkNormal(linkDesc, degree);
        return linkDesc;
    }
}
