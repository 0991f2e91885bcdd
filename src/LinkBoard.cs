/*
 * Models a board of patches where two patches with the same item id are cleared when a route with
 * at most two corners joins them without crossing a blocking patch. A patch blocks a test at
 * degree d when its own degree is at least d. LinkBoard owns the grid and builds it in a fixed
 * order: caches, patches, per-patch item data, corner bounds, patch levels, then item laying
 * through ItemLayContext. Each patch keeps running counts of blocking patches along its row and
 * column, which updateDegree maintains and the DegreeDiff and check*Path methods subtract to count
 * blockers between two cells. LinkCache keeps candidate links per degree in swap-partitioned
 * LinkLists, and ItemCache assigns item ids while avoiding ids already on neighbouring patches.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Text;

public class LinkBoard
{
    /// <summary>
    /// Number of columns, the size of the first board dimension; verticalMax is the number of rows.
    /// </summary>
    public int horizontalMax{get;set;}
    public int verticalMax{get;set;}
    /// <summary>
    /// Indexed [x, y] with x the column and y the row; each patch also keeps its own coordinates in
    /// linkPoint.
    /// </summary>
    public LinkPatch[,] board{get;set;}
    /// <summary>
    /// Set by buildCorner; two-corner route searches only try rows and columns between
    /// topLeftCorner and bottomeRightCorner inclusive.
    /// </summary>
    public LinkPoint topLeftCorner{get;set;}
    public LinkPoint bottomeRightCorner{get;set;}
    public LinkPointCache pointCache{get;set;}
    public ItemCache itemCache{get;set;}
    public LinkCache linkCache{get;set;}
    /// <summary>
    /// Hint link that recommand fills only while it is null; once set, recommand reuses it and only
    /// reports its current state.
    /// </summary>
    public Link recommandLink{get;set;}
    public static string logFileName="D:/doc/hefei/projects/linkup_1/test/log/log";
    public StringBuilder logBuf{get;set;}

    /// <summary>
    /// The order matters: the caches exist before any patch is built, every patch exists before any
    /// initItem call, buildCorner reads degreeCount values from the finished grid, and layItems
    /// runs last on the complete board.
    /// </summary>
    public void initBoard(BarrierData barrierData)
    {
        logBuf = new StringBuilder();

        horizontalMax = barrierData.horizontalMax;
        verticalMax = barrierData.verticalMax;
        pointCache = new LinkPointCache();
        pointCache.init(barrierData);
        itemCache = new ItemCache();
        itemCache.init(barrierData);
        linkCache = new LinkCache();
        linkCache.init(barrierData);

        // Two separate passes, so every cell holds a patch before initItem runs on any of them and
        // no call meets a null cell.
        board = new LinkPatch[horizontalMax,verticalMax];
        for(int colindex = 0;colindex<board.GetLength(0);colindex++)
        {
            for(int rowindex = 0;rowindex<board.GetLength(1);rowindex++)
            {
                LinkPatch linkPatch = new LinkPatch();
                LinkPoint linkPoint = new LinkPoint();
                linkPoint.x = colindex;
                linkPoint.y = rowindex;
                linkPatch.linkPoint = linkPoint;
                linkPatch.init(this);
                board[colindex,rowindex] = linkPatch;
            }
        }
        for(int colindex = 0;colindex<board.GetLength(0);colindex++)
        {
            for(int rowindex = 0;rowindex<board.GetLength(1);rowindex++)
            {
                board[colindex,rowindex].initItem(this,barrierData);
            }
        }
        // buildCorner reads the degreeCount values left by patch initialisation, so it must come
        // after both passes.
        buildCorner();
        pointCache.buildPatchLevel(this);
        layItems(barrierData);
    }

    /// <summary>
    /// Returns true only if the hint link can be cleared right now. Without a stored hint it asks
    /// linkCache first, then pointCache, and returns false when neither yields a link.
    /// </summary>
    public bool recommand()
    {
        if(recommandLink==null)
        {
            Link link = null;
            {
                link = linkCache.pullEasyLink(this);
                if(link==null)
                {
                    link = pointCache.generateFirstLevelLink(this);
                    if(link==null)
                    {
                        return false;
                    }
                }
            }
            recommandLink = link;
        }
        // A stored hint whose state is Vanish, Remain or Unavailable gives false and stays stored.
        LinkState linkState = LinkState.Unavailable;
        if(recommandLink!=null)
        {
            linkState = recommandLink.reportState(this);
        }
        if(linkState == LinkState.Available)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same checks as link but changes nothing. LinkDesc.legal starts false, so an empty patch or
    /// differing item ids give false before any route test; otherwise the answer is patch1's
    /// degree-1 route test.
    /// </summary>
    public bool isCanLink(LinkPoint point1,LinkPoint point2)
    {
        LinkDesc linkDesc = new LinkDesc();
        linkDesc.points = new LinkPoint[2];
        linkDesc.points[0]=point1;
        linkDesc.points[1]=point2;
        LinkPatch patch1 = getLinkPatchOfPoint(point1);
        LinkPatch patch2 = getLinkPatchOfPoint(point2);
        if(!patch1.hasItem)
        {
            return linkDesc.legal;
        }
        if(!patch2.hasItem)
        {
            return linkDesc.legal;
        }
        if(patch1.itemId != patch2.itemId)
        {
            return linkDesc.legal;
        }
        linkDesc = patch1.isLinkNormal(this,point2,1);
        return linkDesc.legal;
    }

    /// <summary>
    /// Validates a pair and, if the degree-1 route test passes, clears both patches. The returned
    /// LinkDesc carries the route type and turn points; when the pair is rejected it is returned
    /// with legal false.
    /// </summary>
    public LinkDesc link(LinkPoint point1,LinkPoint point2)
    {
        LinkDesc linkDesc = new LinkDesc();
        linkDesc.points = new LinkPoint[2];
        linkDesc.points[0]=point1;
        linkDesc.points[1]=point2;
        LinkPatch patch1 = getLinkPatchOfPoint(point1);
        LinkPatch patch2 = getLinkPatchOfPoint(point2);
        if(!patch1.hasItem)
        {
            return linkDesc;
        }
        if(!patch2.hasItem)
        {
            return linkDesc;
        }
        if(patch1.itemId != patch2.itemId)
        {
            return linkDesc;
        }
        linkDesc = patch1.isLinkNormal(this,point2,1);
        if(!linkDesc.legal)
        {
            return linkDesc;
        }
        // Dropping the degree to 0 and calling updateDegree with a new degree of 0 removes this
        // cell from the row and column counts of every cell after it. Later route tests then see
        // it as open, and throwPoint takes it out of the list of points that hold items.
        patch1.hasItem = false;
        int origDegree = patch1.degree;
        patch1.degree = 0;
        updateDegree(point1,true,0,origDegree);
        pointCache.pointWithItemList.throwPoint(point1);
        patch2.hasItem = false;
        origDegree = patch2.degree;
        patch2.degree = 0;
        updateDegree(point2,true,0,origDegree);
        pointCache.pointWithItemList.throwPoint(point2);
        return linkDesc;
    }

    /// <summary>
    /// Keeps degreeCount as running counts. degreeCount[0,d-1] at (x,y) is the number of cells in
    /// row y at columns up to and including x with degree at least d; axis 1 does the same down
    /// column x. A cell's change touches itself and every later cell. Example: the cell at x=2 goes
    /// from degree 2 to 0, so each cell at x&gt;=2 in its row loses 1 from degreeCount[0,0] and
    /// degreeCount[0,1], and the same happens in its column.
    /// </summary>
    public void updateDegree(LinkPoint point,bool update,int updateDegree,int origDegree)
    {
        // Starts at the cell itself, so each count includes its own cell; the DegreeDiff methods
        // depend on this when they subtract.
        for(int colindex = point.x;colindex<board.GetLength(0);colindex++)
        {
            LinkPatch patch = board[colindex,point.y];
            if(update)
            {
                for(int degreeIndex = 0;degreeIndex<origDegree;degreeIndex++)
                {
                    patch.degreeCount[0,degreeIndex]--;
                }
            }
            for(int degreeIndex = 0;degreeIndex<updateDegree;degreeIndex++)
            {
                patch.degreeCount[0,degreeIndex]++;
            }
        }
        // Same update down the column, using axis 1.
        for(int rowindex = point.y;rowindex<board.GetLength(1);rowindex++)
        {
            LinkPatch patch = board[point.x,rowindex];
            if(update)
            {
                for(int degreeIndex = 0;degreeIndex<origDegree;degreeIndex++)
                {
                    patch.degreeCount[1,degreeIndex]--;
                }
            }
            for(int degreeIndex = 0;degreeIndex<updateDegree;degreeIndex++)
            {
                patch.degreeCount[1,degreeIndex]++;
            }
        }
    }

    /// <summary>
    /// Lays items in two rounds, clearing logBuf first. Each round fills degree-1 links first, then
    /// degrees 2 up to maxDegree, and within each degree visits levels 3, 2, 1. Contexts are
    /// indexed by level minus one, so buildLayContexts must return at least three.
    /// </summary>
    public void layItems(BarrierData barrierData)
    {
        logBuf.Clear();
        ItemLayContext[] layContexts = ItemLayContext.buildLayContexts();

        for(int levelIndex = 3;levelIndex>=1;levelIndex--)
        {
            // Before each first-round degree, the context takes its link target for that degree
            // from barrierData.
            layContexts[levelIndex-1].fixCountFromBarrierData(this,barrierData,1);
            layContexts[levelIndex-1].generateLinkNormal(this,1);
        }

        // When maxDegree is 1 this loop and the matching second-round loop do nothing.
        for(int linkDegree = 2;linkDegree<=barrierData.maxDegree;linkDegree++)
        {
            for(int levelIndex = 3;levelIndex>=1;levelIndex--)
            {
                layContexts[levelIndex-1].fixCountFromBarrierData(this,barrierData,linkDegree);
                layContexts[levelIndex-1].generateLinkPathOfDegree(this,linkDegree);
            }
        }

        // The second round repeats the same order with the SecondRound generators and does not
        // refresh the targets.
        for(int levelIndex = 3;levelIndex>=1;levelIndex--)
        {
            layContexts[levelIndex-1].generateLinkNormalSecondRound(this,1);
        }

        for(int linkDegree = 2;linkDegree<=barrierData.maxDegree;linkDegree++)
        {
            for(int levelIndex = 3;levelIndex>=1;levelIndex--)
            {
                layContexts[levelIndex-1].generateLinkPathOfDegreeSecondRound(this,linkDegree);
            }
        }

        // remainCount sums linkMax minus linkCount over every context. Any shortfall makes
        // dispelHighDegreePoints run once before the point list offset is restored.
        int remainCount = 0;
        int totalCount = 0;
        for(int index = layContexts.Length-1;index>=0;index--)
        {
            remainCount += layContexts[index].linkMax - layContexts[index].linkCount;
            totalCount += layContexts[index].linkMax;
        }
        if(remainCount>0)
        {
            pointCache.dispelHighDegreePoints(this);
        }
        pointCache.pointWithItemList.restoreOffset();
    }

    /// <summary>
    /// Finds the bounds of the area holding cells of degree at least 1, widened by one cell. The
    /// bottom-row cell's degreeCount[1,0] counts the whole column, and the last-column cell's
    /// degreeCount[0,0] counts the whole row.
    /// </summary>
    public void buildCorner()
    {
        {
            int x = 0;
            int y = 0;
            // Column 0 is never tested. Example: if the first column from 1 holding such a cell is
            // 3, x becomes 2; if no column has one, x stays 0.
            for(int colindex = 1;colindex<board.GetLength(0);colindex++)
            {
                if(board[colindex,board.GetLength(1)-1].degreeCount[1,0]>0)
                {
                    x = colindex-1;
                    break;
                }
            }
            for(int rowindex = 1;rowindex<board.GetLength(1);rowindex++)
            {
                if(board[board.GetLength(0)-1,rowindex].degreeCount[0,0]>0)
                {
                    y = rowindex-1;
                    break;
                }
            }
            LinkPoint linkPoint = new LinkPoint();
            linkPoint.x = x;
            linkPoint.y = y;
            topLeftCorner = linkPoint;
        }
        {
            // Scans back from the second-to-last index down to 1 and takes one past the last
            // occupied column or row. The default is the last index.
            int x = board.GetLength(0)-1;
            int y = board.GetLength(1)-1;
            for(int colindex = board.GetLength(0)-2;colindex>0;colindex--)
            {
                if(board[colindex,board.GetLength(1)-1].degreeCount[1,0]>0)
                {
                    x = colindex+1;
                    break;
                }
            }
            for(int rowindex = board.GetLength(1)-2;rowindex>0;rowindex--)
            {
                if(board[board.GetLength(0)-1,rowindex].degreeCount[0,0]>0)
                {
                    y = rowindex+1;
                    break;
                }
            }
            LinkPoint linkPoint = new LinkPoint();
            linkPoint.x = x;
            linkPoint.y = y;
            bottomeRightCorner = linkPoint;
        }
    }

    /// <summary>
    /// True when the points share a column or a row, including when they are the same point.
    /// </summary>
    public bool isLinkCoaxial(LinkPoint point1,LinkPoint point2)
    {
        if(point1.x==point2.x)
        {
            return true;
        }
        if(point1.y==point2.y)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Looks for a two-corner route whose turn points share a row or a column. On success it sets
    /// legal, the Parallel type and the turn points in parallelPoints; on failure the desc is left
    /// unchanged apart from a fresh, empty parallelPoints.
    /// </summary>
    public void isParallelLinkNormal(LinkDesc linkDesc,int degree)
    {
        LinkPoint point1 = linkDesc.points[0];
        LinkPoint point2 = linkDesc.points[1];
        linkDesc.parallelPoints = new LinkPoint[2];
        bool parallel = true;
        
        LinkPoint linkPoint1 = new LinkPoint();
        LinkPoint linkPoint2 = new LinkPoint();
        // When the columns differ, the turn points sit in columns point1.x and point2.x on a
        // shared row r. The route runs along point1's column to r, across row r, then along
        // point2's column.
        if(point1.x!=point2.x)
        {
            linkPoint1.x = point1.x;
            linkPoint2.x = point2.x;
            // Rows are tried from top to bottom, and the first row passing every test stops the
            // loop with parallel still true. A rejected last row leaves parallel false, and the
            // column case is tried next.
            for(int rowindex = topLeftCorner.y;rowindex<=bottomeRightCorner.y;rowindex++)
            {
                parallel = true;
                linkPoint1.y = rowindex;
                linkPoint2.y = rowindex;
                LinkPatch parallelPatch1 = getLinkPatchOfPoint(linkPoint1);
                LinkPatch parallelPatch2 = getLinkPatchOfPoint(linkPoint2);
                if(parallelPatch1.degree>=degree)
                {
                    parallel = false;//连接点位置有障碍
                }
                else if(parallelPatch2.degree>=degree)
                {
                    parallel = false;//连接点位置有障碍
                }
                else if(linkPoint1.y == point1.y)
                {
                    parallel = false;//连接点不在两个点的平行方向
                }
                else if(linkPoint2.y == point2.y)
                {
                    parallel = false;//连接点不在两个点的平行方向
                }
                else if(verticalDegreeDiff(point1,linkPoint1,degree)>0)
                {
                    parallel = false;//两条直线间有障碍
                }
                else if(verticalDegreeDiff(point2,linkPoint2,degree)>0)
                {
                    parallel = false;//两条直线间有障碍
                }
                else if(horizontalDegreeDiff(linkPoint1,linkPoint2,degree)>0)
                {
                    parallel = false;//两条直线间有障碍
                }
                else
                {
                    break;
                }
            }
            if(parallel)
            {
                linkDesc.legal = true;
                linkDesc.linkType = LinkType.Parallel;
                linkDesc.parallelPoints[0] = linkPoint1;
                linkDesc.parallelPoints[1] = linkPoint2;
                return;
            }
        }
        // Mirror case: the turn points share a column c, in rows point1.y and point2.y, and the
        // middle leg runs down column c.
        if(point1.y!=point2.y)
        {
            linkPoint1.y = point1.y;
            linkPoint2.y = point2.y;
            for(int colindex = topLeftCorner.x;colindex<=bottomeRightCorner.x;colindex++)
            {
                parallel = true;
                linkPoint1.x = colindex;
                linkPoint2.x = colindex;
                LinkPatch parallelPatch1 = getLinkPatchOfPoint(linkPoint1);
                LinkPatch parallelPatch2 = getLinkPatchOfPoint(linkPoint2);
                if(parallelPatch1.degree>=degree)
                {
                    parallel = false;//连接点位置有障碍
                }
                else if(parallelPatch2.degree>=degree)
                {
                    parallel = false;//连接点位置有障碍
                }
                else if(linkPoint1.x == point1.x)
                {
                    parallel = false;//连接点不在两个点的平行方向
                }
                else if(linkPoint2.x == point2.x)
                {
                    parallel = false;//连接点不在两个点的平行方向
                }
                else if(horizontalDegreeDiff(point1,linkPoint1,degree)>0)
                {
                    parallel = false;//两条直线间有障碍
                }
                else if(horizontalDegreeDiff(point2,linkPoint2,degree)>0)
                {
                    parallel = false;//两条直线间有障碍
                }
                else if(verticalDegreeDiff(linkPoint1,linkPoint2,degree)>0)
                {
                    parallel = false;//两条直线间有障碍
                }
                else
                {
                    break;
                }
            }
            if(parallel)
            {
                linkDesc.legal = true;
                linkDesc.linkType = LinkType.Parallel;
                linkDesc.parallelPoints[0] = linkPoint1;
                linkDesc.parallelPoints[1] = linkPoint2;
                return;
            }
        }
    }

    /// <summary>
    /// Tries the two one-corner routes, turning first at (point1.x, point2.y) and then at
    /// (point2.x, point1.y). The first clear corner sets legal, the Cross type and crossPoint.
    /// </summary>
    public void isCrossLinkNormal(LinkDesc linkDesc,int degree)
    {
        LinkPoint point1 = linkDesc.points[0];
        LinkPoint point2 = linkDesc.points[1];
        bool cross = true;
        {
            LinkPoint linkPoint = new LinkPoint();
            linkPoint.x = point1.x;
            linkPoint.y = point2.y;
            if(verticalDegreeDiff(point1,linkPoint,degree)>0)
            {
                cross = false;//两条直线间有障碍
            }
            if(cross)
            {
                if(horizontalDegreeDiff(linkPoint,point2,degree)>0)
                {
                    cross = false;//两条直线间有障碍
                }
            }
            // The leg counts exclude their end cells, so the corner cell's own degree is checked
            // separately. It must stay below degree.
            if(getLinkPatchOfPoint(linkPoint).degree>=degree)
            {
                cross=false;//连接点位置有障碍
            }
            if(cross)
            {
                linkDesc.legal = true;
                linkDesc.linkType = LinkType.Cross;
                linkDesc.crossPoint = linkPoint;
                return;
            }
        }
        // Second corner: vertical from point2, then horizontal to point1.
        cross = true;
        {
            LinkPoint linkPoint = new LinkPoint();
            linkPoint.x = point2.x;
            linkPoint.y = point1.y;
            if(verticalDegreeDiff(point2,linkPoint,degree)>0)
            {
                cross=false;//两条直线间有障碍
            }
            if(cross)
            {
                if(horizontalDegreeDiff(linkPoint,point1,degree)>0)
                {
                    cross=false;//两条直线间有障碍
                }
            }
            if(getLinkPatchOfPoint(linkPoint).degree>=degree)
            {
                cross=false;//连接点位置有障碍
            }
            if(cross)
            {
                linkDesc.legal = true;
                linkDesc.linkType = LinkType.Cross;
                linkDesc.crossPoint = linkPoint;
                return;
            }
        }
    }

    /// <summary>
    /// Succeeds when the points share a column or row and no cell strictly between them reaches
    /// degree. The test is &lt;= 0 because the diff is -1 when both points are one cell whose
    /// degree reaches degree. On failure legal is left as it was.
    /// </summary>
    public void isDirectLinkNormal(LinkDesc linkDesc,int degree)
    {
        LinkPoint point1 = linkDesc.points[0];
        LinkPoint point2 = linkDesc.points[1];
        if(point1.x==point2.x)
        {
            if(verticalDegreeDiff(point1,point2,degree)<=0)
            {
                linkDesc.legal = true;
                linkDesc.linkType = LinkType.Direct;
                return;
            }
        }
        else if(point1.y==point2.y)
        {
            if(horizontalDegreeDiff(point1,point2,degree)<=0)
            {
                linkDesc.legal = true;
                linkDesc.linkType = LinkType.Direct;
                return;
            }
        }
    }

    //返回已经去掉两个点
    public int horizontalDegreeDiff(LinkPoint point1,LinkPoint point2,int degree)
    {
        // Number of cells strictly between the two columns on point1's row whose degree is at
        // least degree; both points must share that row. The max cell's count includes the max
        // cell, so it is removed, and the min cell's count covers the min cell and everything left
        // of it. Example: degrees [1,0,2,0,1] at x=0..4 give counts [1,1,2,2,3] at degree 1; for
        // x=0 and x=4 the result is 3-1-1=1, the cell at x=2.
        int min = System.Math.Min(point1.x,point2.x);
        int max = System.Math.Max(point1.x,point2.x);
        int count = 0;
        LinkPatch minPatch = board[min,point1.y];
        LinkPatch maxPatch = board[max,point1.y];
        {
            count = maxPatch.degreeCount[0,degree-1];
            if(maxPatch.degree>degree-1)
            {
                count--;
            }
        }
        return count - minPatch.degreeCount[0,degree-1];
    }
    //返回已经去掉两个点
    public int verticalDegreeDiff(LinkPoint point1,LinkPoint point2,int degree)
    {
        // Column version of horizontalDegreeDiff, counting the cells strictly between the two rows
        // of point1's column.
        int min = System.Math.Min(point1.y,point2.y);
        int max = System.Math.Max(point1.y,point2.y);
        int count = 0;
        LinkPatch minPatch = board[point1.x,min];
        LinkPatch maxPatch = board[point1.x,max];
        {
            count = maxPatch.degreeCount[1,degree-1];
            if(maxPatch.degree>degree-1)
            {
                count--;
            }
        }
        return count - minPatch.degreeCount[1,degree-1];
    }

    public LinkPatch getLinkPatchOfPoint(LinkPoint point)
    {
        return board[point.x,point.y];
    }

    public int getPointPatchLevel(LinkPoint point)
    {
        return getLinkPatchOfPoint(point).level;
    }

    //在两个点水平方向上会使障碍缺失的最小的障碍度
    public int checkHorizontalPath(LinkPoint point1,LinkPoint point2)
    {
        // Block counts can only fall as degree rises, so the first zero is the smallest such
        // degree. Example: degrees 2 and 1 between the points with maxDegree 3 give counts 2, 1,
        // 0, so the result is 3. degreeCount needs at least linkCache.maxDegree entries per axis.
        int min = System.Math.Min(point1.x,point2.x);
        int max = System.Math.Max(point1.x,point2.x);
        int count = 0;
        LinkPatch minPatch = board[min,point1.y];
        LinkPatch maxPatch = board[max,point1.y];
        for(int degree = 1;degree<=linkCache.maxDegree;degree++)
        {
            count = maxPatch.degreeCount[0,degree-1];
            if(maxPatch.degree>degree-1)
            {
                count--;
            }
            count -= minPatch.degreeCount[0,degree-1];
            if(count==0)
            {
                return degree;
            }
        }
        // When no tested degree is clear, the result is still maxDegree, the same value a clear
        // top degree returns.
        return linkCache.maxDegree;
    }
    /// <summary>
    /// Column version of checkHorizontalPath, the same search down point1's column.
    /// </summary>
    public int checkVerticalPath(LinkPoint point1,LinkPoint point2)
    {
        int min = System.Math.Min(point1.y,point2.y);
        int max = System.Math.Max(point1.y,point2.y);
        int count = 0;
        LinkPatch minPatch = board[point1.x,min];
        LinkPatch maxPatch = board[point1.x,max];
        for(int degree = 1;degree<=linkCache.maxDegree;degree++)
        {
            count = maxPatch.degreeCount[1,degree-1];
            if(maxPatch.degree>degree-1)
            {
                count--;
            }
            count -= minPatch.degreeCount[1,degree-1];
            if(count==0)
            {
                return degree;
            }
        }
        return linkCache.maxDegree;
    }

    /// <summary>
    /// A straight line gets one value from the axis the points share. Equal points match both tests
    /// and report twice.
    /// </summary>
    public void checkDirectLinkPath(LinkPath linkPath)
    {
        int virtualDegree = 0;
        if(linkPath.points[0].x==linkPath.points[1].x)
        {
            virtualDegree=checkVerticalPath(linkPath.points[0],linkPath.points[1]);
            linkPath.fixDegree(this,virtualDegree);
        }
        if(linkPath.points[0].y==linkPath.points[1].y)
        {
            virtualDegree=checkHorizontalPath(linkPath.points[0],linkPath.points[1]);
            linkPath.fixDegree(this,virtualDegree);
        }
    }

    /// <summary>
    /// Each corner's value is the largest of its vertical leg value, its horizontal leg value and
    /// the corner cell's degree. Each value goes to fixDegree. Example: a vertical leg of 1, a
    /// horizontal leg of 3 and a corner degree of 2 give 3.
    /// </summary>
    public void checkCrossLinkPath(LinkPath linkPath)
    {
        int virtualDegree = 0;
        int lowDegree = linkCache.maxDegree;
        LinkPoint crossPoint = new LinkPoint();
        crossPoint.x = linkPath.points[0].x;
        crossPoint.y = linkPath.points[1].y;
        LinkPatch crossPatch = getLinkPatchOfPoint(crossPoint);
        virtualDegree=checkVerticalPath(linkPath.points[0],crossPoint);
        // checkVerticalPath never returns more than maxDegree, so this step always leaves
        // lowDegree equal to the vertical leg value.
        if(virtualDegree<lowDegree)
        {
            lowDegree = virtualDegree;
        }
        virtualDegree=checkHorizontalPath(crossPoint,linkPath.points[1]);
        if(virtualDegree>lowDegree)
        {
            lowDegree = virtualDegree;
        }
        if(crossPatch.degree>lowDegree)
        {
            lowDegree = crossPatch.degree;
        }
        linkPath.fixDegree(this,lowDegree);
        // Reset before the second corner so the two corners do not mix.
        lowDegree = linkCache.maxDegree;
        crossPoint.x = linkPath.points[1].x;
        crossPoint.y = linkPath.points[0].y;
        crossPatch = getLinkPatchOfPoint(crossPoint);
        virtualDegree=checkVerticalPath(linkPath.points[1],crossPoint);
        if(virtualDegree<lowDegree)
        {
            lowDegree = virtualDegree;
        }
        virtualDegree=checkHorizontalPath(crossPoint,linkPath.points[0]);
        if(virtualDegree>lowDegree)
        {
            lowDegree = virtualDegree;
        }
        if(crossPatch.degree>lowDegree)
        {
            lowDegree = crossPatch.degree;
        }
        linkPath.fixDegree(this,lowDegree);
    }

    /// <summary>
    /// Reports a value for every two-corner route inside the corner bounds. Rows or columns through
    /// an endpoint are skipped. Each value is the largest of the three leg values and the two
    /// turn-cell degrees, and every value goes to fixDegree.
    /// </summary>
    public void checkParallelLinkPath(LinkPath linkPath)
    {
        LinkPoint parallelPoint1 = new LinkPoint();
        LinkPoint parallelPoint2 = new LinkPoint();
        int virtualDegree = 0;
        int lowDegree = linkCache.maxDegree;
        if(linkPath.points[0].x!=linkPath.points[1].x)
        {
            parallelPoint1.x = linkPath.points[0].x;
            parallelPoint2.x = linkPath.points[1].x;
            for(int rowindex = topLeftCorner.y;rowindex<=bottomeRightCorner.y;rowindex++)
            {
                // Reset per candidate row, so each row is scored alone; fixDegree keeps the
                // smallest.
                lowDegree=linkCache.maxDegree;
                parallelPoint1.y = rowindex;
                parallelPoint2.y = rowindex;
                LinkPatch parallelPatch1 = getLinkPatchOfPoint(parallelPoint1);
                LinkPatch parallelPatch2 = getLinkPatchOfPoint(parallelPoint2);
                if(parallelPoint1.y == linkPath.points[0].y)
                {
                    continue;
                }
                else if(parallelPoint2.y == linkPath.points[1].y)
                {
                    continue;
                }
                else
                {
                    virtualDegree=checkVerticalPath(linkPath.points[0],parallelPoint1);
                    if(virtualDegree<lowDegree)
                    {
                        lowDegree = virtualDegree;
                    }
                    virtualDegree=checkVerticalPath(linkPath.points[1],parallelPoint2);
                    if(virtualDegree>lowDegree)
                    {
                        lowDegree = virtualDegree;
                    }
                    virtualDegree=checkHorizontalPath(parallelPoint1,parallelPoint2);
                    if(virtualDegree>lowDegree)
                    {
                        lowDegree = virtualDegree;
                    }
                    if(parallelPatch1.degree>lowDegree)
                    {
                        lowDegree = parallelPatch1.degree;
                    }
                    if(parallelPatch2.degree>lowDegree)
                    {
                        lowDegree = parallelPatch2.degree;
                    }
                    linkPath.fixDegree(this,lowDegree);
                }
            }
        }
        // Mirror case with the turn points sharing a column and a vertical middle leg.
        if(linkPath.points[0].y!=linkPath.points[1].y)
        {
            parallelPoint1.y = linkPath.points[0].y;
            parallelPoint2.y = linkPath.points[1].y;
            for(int colindex = topLeftCorner.x;colindex<=bottomeRightCorner.x;colindex++)
            {
                lowDegree=linkCache.maxDegree;
                parallelPoint1.x = colindex;
                parallelPoint2.x = colindex;
                LinkPatch parallelPatch1 = getLinkPatchOfPoint(parallelPoint1);
                LinkPatch parallelPatch2 = getLinkPatchOfPoint(parallelPoint2);
                if(parallelPoint1.x == linkPath.points[0].x)
                {
                    continue;
                }
                else if(parallelPoint2.x == linkPath.points[1].x)
                {
                    continue;
                }
                else
                {
                    virtualDegree=checkHorizontalPath(linkPath.points[0],parallelPoint1);
                    if(virtualDegree<lowDegree)
                    {
                        lowDegree = virtualDegree;
                    }
                    virtualDegree=checkHorizontalPath(linkPath.points[1],parallelPoint2);
                    if(virtualDegree>lowDegree)
                    {
                        lowDegree = virtualDegree;
                    }
                    virtualDegree=checkVerticalPath(parallelPoint1,parallelPoint2);
                    if(virtualDegree>lowDegree)
                    {
                        lowDegree = virtualDegree;
                    }
                    if(parallelPatch1.degree>lowDegree)
                    {
                        lowDegree = parallelPatch1.degree;
                    }
                    if(parallelPatch2.degree>lowDegree)
                    {
                        lowDegree = parallelPatch2.degree;
                    }
                    linkPath.fixDegree(this,lowDegree);
                }
            }
        }
    }
}

/// <summary>
/// Result of a route test. legal defaults to false, crossPoint is set only for Cross routes, and
/// parallelPoints only for Parallel routes.
/// </summary>
public class LinkDesc
{
    public bool legal{get;set;}
    public LinkPoint[] points{get;set;}
    public LinkType linkType{get;set;}
    public LinkPoint crossPoint{get;set;}
    public LinkPoint[] parallelPoints{get;set;}
}

public class Link
{
    public LinkPoint[] points{get;set;}
    public int id {get;set;}
    public bool legal{get;set;}
    public int degree{get;set;}
    public LinkState state{get;set;}

    /// <summary>
    /// Vanish when both cells are empty, Remain when one is, otherwise Available or Unavailable
    /// from the degree-1 route test between the two cells. Item ids are not compared here.
    /// </summary>
    public LinkState reportState(LinkBoard linkBoard)
    {
        LinkPatch patch1 = linkBoard.getLinkPatchOfPoint(points[0]);
        LinkPatch patch2 = linkBoard.getLinkPatchOfPoint(points[1]);
        if(!patch1.hasItem&&!patch2.hasItem)
        {
            return LinkState.Vanish;
        }
        else if(!patch1.hasItem||!patch2.hasItem)
        {
            return LinkState.Remain;
        }
        else if(patch1.isLinkNormal(linkBoard,patch2.linkPoint,1).legal)
        {
            return LinkState.Available;
        }
        else
        {
            return LinkState.Unavailable;
        }
    }

    /// <summary>
    /// For a link with one cleared endpoint, keeps the endpoint that still has an item. It swaps
    /// the cleared one for another patch of the same item id that the kept endpoint can reach at
    /// degree 1, and leaves the link unchanged when no such patch is found.
    /// </summary>
    public void fixRemainState(LinkBoard linkBoard)
    {
        LinkPatch patch1 = linkBoard.getLinkPatchOfPoint(points[0]);
        LinkPatch patch2 = linkBoard.getLinkPatchOfPoint(points[1]);
        LinkPoint sourcePoint = null;
        if(patch1.hasItem)
        {
            sourcePoint = patch1.linkPoint;
        }
        else
        {
            sourcePoint = patch2.linkPoint;
        }
        LinkPatch sourcePatch = linkBoard.getLinkPatchOfPoint(sourcePoint);
        LinkPatch afterPatch = linkBoard.itemCache.selectNormaLinkPatch(linkBoard,sourcePatch);
        if(afterPatch==null)
        {
            return;
        }
        // Only the cleared slot is replaced, so the surviving endpoint keeps its position in
        // points.
        if(!patch1.hasItem)
        {
            points[0] = afterPatch.linkPoint;
        }
        else
        {
            points[1] = afterPatch.linkPoint;
        }
    }
}

//连接路线
public class LinkPath
{
    /// <summary>
    /// degree is the target route degree and lowDegree the smallest route value seen.
    /// degreePathExist records that some route scored exactly degree.
    /// </summary>
    public int degree;
    public LinkPoint[] points{get;set;}
    public int lowDegree;
    public bool degreePathExist;
    
    /// <summary>
    /// Straight pairs get the straight test, other pairs the one-corner test, and every pair also
    /// gets the two-corner search.
    /// </summary>
    public void fixPath(LinkBoard linkBoard)
    {
        if(linkBoard.isLinkCoaxial(points[0],points[1]))
        {
            linkBoard.checkDirectLinkPath(this);
        }
        else
        {
            linkBoard.checkCrossLinkPath(this);
        }
        linkBoard.checkParallelLinkPath(this);
    }

    /// <summary>
    /// lowDegree only ever goes down here, so it ends as the smallest reported value only if it
    /// starts above them.
    /// </summary>
    public void fixDegree(LinkBoard linkBoard,int fixDegree)
    {
        if(lowDegree>fixDegree)
        {
            lowDegree = fixDegree;
        }
        if(degree==fixDegree)
        {
            degreePathExist = true;
        }
    }
}

/// <summary>
/// Entries before offset are active and entries from offset on are thrown. Removal swaps instead of
/// deleting, so the list never shrinks.
/// </summary>
public class LinkList
{
    public List<Link> linkList{get;set;}
    public int offset{get;set;}

    public void init()
    {
        linkList = new List<Link>();
        offset = 0;
    }
    
    /// <summary>
    /// Swaps the entry with the last active one and shrinks the active part. Example: [A,B,C,D]
    /// with offset 3 and throwLink(0) become [C,B,A,D] with offset 2.
    /// </summary>
    public void throwLink(int index)
    {
        LinkUpUtil.swapLink(linkList,index,offset-1);
        offset--;
    }

    /// <summary>
    /// The new entry is appended and swapped to index offset, ahead of any thrown entries, and
    /// offset grows to include it.
    /// </summary>
    public void addLink(Link link)
    {
        linkList.Add(link);
        if(offset==linkList.Count)
        {
            offset++;
            return;
        }
        LinkUpUtil.swapLink(linkList,offset,linkList.Count-1);
        offset++;
    }

    /// <summary>
    /// The first pass drops vanished links and returns the first Available one. The second pass
    /// tries to repair Remain links and returns the first that becomes Available. A returned link
    /// is thrown first, and Unavailable links stay active. Returns null when nothing qualifies.
    /// </summary>
    public Link pullEasyLink(LinkBoard linkboard)
    {
        for(int index = 0;index<offset;index++)
        {
            Link link = linkList[index];
            LinkState curState = link.reportState(linkboard);
            if(curState == LinkState.Vanish)
            {
                throwLink(index);
                // throwLink moved another link into this index, so the index steps back to check
                // it.
                index--;
            }
            else if(curState == LinkState.Available)
            {
                throwLink(index);
                return link;
            }
        }
        for(int index = 0;index<offset;index++)
        {
            Link link = linkList[index];
            LinkState curState = link.reportState(linkboard);
            if(curState == LinkState.Remain)
            {
                link.fixRemainState(linkboard);
                if(link.reportState(linkboard) == LinkState.Available)
                {
                    throwLink(index);
                    return link;
                }
            }
        }
        return null;
    }
}

/// <summary>
/// Holds one LinkList per degree 1..maxDegree, stored at degree minus one.
/// </summary>
public class LinkCache
{
    public int maxDegree{get;set;}
    public int actualMaxDegree{get;set;}
    public LinkList[] linkDegreeList{get;set;}

    public void init(BarrierData barrierData)
    {
        maxDegree = barrierData.maxDegree;
        actualMaxDegree = 0;
        linkDegreeList = new LinkList[this.maxDegree];
        for(int degreeIndex = 0;degreeIndex<linkDegreeList.Length;degreeIndex++)
        {
            linkDegreeList[degreeIndex] = new LinkList();
            linkDegreeList[degreeIndex].init();
        }
    }

    /// <summary>
    /// link.degree must be between 1 and maxDegree or the array index fails.
    /// </summary>
    public void addLink(Link link)
    {
        linkDegreeList[link.degree-1].addLink(link);
    }
    
    /// <summary>
    /// Lists are asked from degree 1 upward, so the lowest-degree usable link is returned first.
    /// </summary>
    public Link pullEasyLink(LinkBoard linkBoard)
    {
        for(int degreeIndex = 0;degreeIndex<linkDegreeList.Length;degreeIndex++)
        {
            Link link =linkDegreeList[degreeIndex].pullEasyLink(linkBoard); 
            if(link!=null)
            {
                return link;
            }
        }
        return null;
    }
}

/// <summary>
/// items is the sorted list of usable item ids, and patchesOfItems holds the patches given each id
/// by fixLinkItem. neighborItems and selectItems are scratch sets reused on each call.
/// </summary>
public class ItemCache
{
    public int[] items{get;set;}
    public Dictionary<int,List<LinkPatch>> patchesOfItems{get;set;}
    public HashSet<int> neighborItems{get;set;}
    public List<int> selectItems{get;set;}

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so barrierData.items must not repeat an id.
    /// </summary>
    public void init(BarrierData barrierData)
    {
        this.items = new int[barrierData.items.Length];
        Array.Copy(barrierData.items,items,items.Length);
        Array.Sort(items);
        patchesOfItems = new Dictionary<int, List<LinkPatch>>();
        for(int i = 0;i<items.Length;i++)
        {
            patchesOfItems.Add(items[i],new List<LinkPatch>());
        }
        neighborItems = new HashSet<int>();
        selectItems = new List<int>();
    }

    /// <summary>
    /// Range with int bounds excludes the upper bound, so any index is valid; items must not be
    /// empty.
    /// </summary>
    public int randomItemId()
    {
        int selectIndex = UnityEngine.Random.Range(0,items.Length);
        return items[selectIndex];
    }

    /// <summary>
    /// Chooses a random id that no neighbour of either endpoint already has. The partner endpoint
    /// is left out, so nearby pairs do not share an id; when the neighbours hold every id, any id
    /// is taken. Both patches are recorded under that id.
    /// </summary>
    public void fixLinkItem(LinkBoard linkBoard,Link link)
    {
        selectNeighborItems(linkBoard,link);
        buildSelectItems();
        // With no candidates Range(0,0) gives 0, and the check on the next line uses randomItemId
        // instead.
        int itemIndex = UnityEngine.Random.Range(0,selectItems.Count);
        link.id = selectItems.Count > 0 ? selectItems[itemIndex] : randomItemId();
        // link.id always comes from items, so this key is present.
        List<LinkPatch> patches = patchesOfItems[link.id];
        {
            LinkPatch patch = linkBoard.getLinkPatchOfPoint(link.points[0]);
            patch.itemId = link.id;
            patches.Add(patch);
            patch = linkBoard.getLinkPatchOfPoint(link.points[1]);
            patch.itemId = link.id;
            patches.Add(patch);
        }
    }

    /// <summary>
    /// Keeps items in sorted order, dropping any id found in neighborItems.
    /// </summary>
    public void buildSelectItems()
    {
        selectItems.Clear();
        for(int index = 0;index<items.Length;index++)
        {
            if(!neighborItems.Contains(items[index]))
            {
                selectItems.Add(items[index]);
            }
        }
    }

    /// <summary>
    /// Gathers ids held by neighbours of both endpoints. Each endpoint skips its partner, empty
    /// patches and patches whose itemId is 0.
    /// </summary>
    public void selectNeighborItems(LinkBoard linkBoard,Link link)
    {
        neighborItems.Clear();
        {
            var neighborPatchs = linkBoard.getLinkPatchOfPoint(link.points[0]).selectNeighbors(linkBoard);
            foreach(LinkPatch patch in neighborPatchs)
            {
                if(!patch.linkPoint.Equals(link.points[1]) && patch.hasItem && patch.itemId!=0)
                {
                    neighborItems.Add(patch.itemId);
                }
            }
            neighborPatchs = linkBoard.getLinkPatchOfPoint(link.points[1]).selectNeighbors(linkBoard);
            foreach(LinkPatch patch in neighborPatchs)
            {
                if(!patch.linkPoint.Equals(link.points[0]) && patch.hasItem && patch.itemId!=0)
                {
                    neighborItems.Add(patch.itemId);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first other patch in the source's id list that the source reaches by the
    /// degree-1 route test, or null. The source's itemId must be a key in patchesOfItems.
    /// </summary>
    public LinkPatch selectNormaLinkPatch(LinkBoard linkBoard,LinkPatch sourcePatch)
    {
        List<LinkPatch> patches = patchesOfItems[sourcePatch.itemId];
        foreach(LinkPatch patch in patches)
        {
            if(!patch.linkPoint.Equals(sourcePatch.linkPoint))
            {
                LinkDesc linkDesc = sourcePatch.isLinkNormal(linkBoard,patch.linkPoint,1);
                if(linkDesc.legal)
                {
                    return patch;
                }
            }
        }
        return null;
    }
}
