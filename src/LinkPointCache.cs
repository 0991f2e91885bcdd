/*
 * Tracks which board points are still free for linking. pointWithItemList holds every item point,
 * and pointLevelList holds one list per patch level. Both are LinkPointLists whose first offset
 * entries are the live points, and a linked point is retired from its level list and the item list
 * together. Generators pick a source from a level list, check partners against the item list and
 * record each end's new degree through LinkBoard.updateDegree. dispelHighDegreePoints finally
 * assigns every remaining point at once, and pointOperateList is scratch space reused by
 * generateLinkNormal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LinkPointCache {
    public LinkPointList pointWithItemList { get; set; }
    public LinkPointList[] pointLevelList { get; set; }
    public List<LinkPoint> pointOperateList { get; set; }

    public void init(BarrierData barrierData) {
        pointWithItemList = new LinkPointList();
        pointWithItemList.init();

        pointLevelList = new LinkPointList[LinkPatch.PatchLevelTotal];

        for (int i = 0; i < pointLevelList.Length; i ++) {
            pointLevelList[i] = new LinkPointList();
            pointLevelList[i].init();
        }

        pointOperateList = new List<LinkPoint>();
    }

    public void dispelHighDegreePoints(LinkBoard linkBoard) {
        if (pointWithItemList.offset == 0) {
            return;
        }

        // Leftover points get one degree above the highest placed so far, capped at maxDegree. For
        // example, actualMaxDegree 2 with maxDegree 4 gives 3, while 4 stays 4.
        linkBoard.linkCache.actualMaxDegree ++;
        if (linkBoard.linkCache.actualMaxDegree > linkBoard.linkCache.maxDegree) {
            linkBoard.linkCache.actualMaxDegree = linkBoard.linkCache.maxDegree;
        }

        // A single id is drawn once, so all leftover points carry the same item.
        int randomItemId = linkBoard.itemCache.randomItemId();

        for (int i = 0; i < pointWithItemList.offset; i ++) {
            LinkPoint point = pointWithItemList.pointList[i];
            LinkPatch patch = linkBoard.getLinkPatchOfPoint(point);
            patch.itemId = randomItemId;

            int oldDegree = patch.degree;
            patch.degree = linkBoard.linkCache.actualMaxDegree;

            linkBoard.updateDegree(point, true, linkBoard.linkCache.actualMaxDegree, oldDegree);

            // buildPatchLevel must have run, so that every item point has level 1 to 3 and indexes
            // the level lists from 0 to 2.
            pointLevelList[patch.level - 1].throwPoint(point);
        }
        // Item points are retired in bulk by zeroing offset. Their entries stay in pointList
        // beyond the offset, so the loop above is not disturbed by this.
        pointWithItemList.offset = 0;
    }

    public void addItemPoint(LinkPoint point) {
        pointWithItemList.addPoint(point);
    }

    public void addPatchLevelPoint(int level, LinkPoint point) {
        // level is 1-based, so level 1 maps to index 0.
        pointLevelList[level - 1].addPoint(point);
    }

    public void buildPatchLevel(LinkBoard linkBoard) {
        pointWithItemList.buildPatchLevel(linkBoard);
    }

    public Link generateLinkNormal(LinkBoard linkBoard, int level, int degree) {
        Link link = new Link();

        // An empty level returns a Link before legal is set to true, and
        // ItemLayContext.generateLinkNormal skips such a link.
        if (pointLevelList[level - 1].offset == 0) {
            return link;
        }

        // First point.
        int randomIndex = UnityEngine.Random.Range(0, pointLevelList[level - 1].offset);
        LinkPoint point = pointLevelList[level - 1].pointList[randomIndex];

        // Second point selection.
        pointOperateList.Clear();
        // Candidates are live item points, other than the first point, that isLinkNormal accepts
        // at this degree. If none exist, the method returns before retiring anything, so a failed
        // try leaves every list unchanged.
        pointWithItemList.selectNormaLinkPoints(linkBoard, point, degree, pointOperateList);
        if (pointOperateList.Count == 0) {
            return link;
        }

        // Second point.
        link.legal = true;
        link.points = new LinkPoint[2];
        link.points[0] = point;
        // The first point is retired from its level list and the item list, then given the new
        // degree. updateDegree receives both the new and the old degree.
        pointLevelList[level - 1].throwPoint(point);
        pointWithItemList.throwPoint(point);

        LinkPatch patch = linkBoard.getLinkPatchOfPoint(point);
        int oldDegree = patch.degree;
        patch.degree = degree;
        linkBoard.updateDegree(point, true, degree, oldDegree);

        randomIndex = UnityEngine.Random.Range(0, pointOperateList.Count);
        link.points[1] = pointOperateList[randomIndex];

        // The partner can be at any level, so its own level list is looked up through the board.
        int patchLevel = linkBoard.getPointPatchLevel(link.points[1]);
        pointLevelList[patchLevel - 1].throwPoint(link.points[1]);   
        pointWithItemList.throwPoint(link.points[1]);

        LinkPatch patch2 = linkBoard.getLinkPatchOfPoint(link.points[1]);
        oldDegree = patch2.degree;
        patch2.degree = degree;
        linkBoard.updateDegree(link.points[1], true, degree, oldDegree);

        link.degree = degree;

        return link;
    }

    /// <summary>
    /// Shuffles the level list, then walks it in that random order. Each source that is not yet
    /// reserved is paired with the first live item point, not itself and not reserved, for which
    /// LinkPath.fixPath reports a path at this degree with lowDegree at least degree. Both ends are
    /// reserved, so no point appears in two paths. Nothing is retired here; generateLinkListByPath
    /// does that.
    /// </summary>
    public List<LinkPath> generateLinkPathOfDegree(LinkBoard linkBoard, int level, int degree, int count) {
        int pathTotal = 0;
        List<LinkPath> linkPathList = new List<LinkPath>();
        HashSet<LinkPoint> reservePoints = new HashSet<LinkPoint>();

        bool hasPath = false;
        pointLevelList[level - 1].shuffle();

        for (int i = 0; i < pointLevelList[level - 1].offset; i ++) {
            hasPath = false;

            // With count 0 the loop stops at once and an empty list is returned.
            if (pathTotal >= count) {
                break;    
            }

            LinkPoint pointSource = pointLevelList[level - 1].pointList[i];

            if (!reservePoints.Contains(pointSource)) {
                for (int j = 0; j < pointWithItemList.offset; j ++) {
                    LinkPoint pointDest = pointWithItemList.pointList[j];

                    if (!pointSource.Equals(pointDest) && !reservePoints.Contains(pointDest)) {
                        LinkPath path = new LinkPath();
                        path.points = new LinkPoint[2];
                        path.points[0] = pointSource;
                        path.points[1] = pointDest;
                        path.degree = degree;
                        path.lowDegree = linkBoard.linkCache.maxDegree;

                        path.fixPath(linkBoard);

                        if (path.degreePathExist && path.lowDegree >= degree) {
                            linkPathList.Add(path);

                            hasPath = true;
                            break;     // Must select the pointSource as the end of path, avoid too many points immediately in connect.
                        }
                    }
                }

                if (hasPath) {
                    pathTotal ++;

                    LinkPath lastPath = linkPathList[linkPathList.Count - 1];
                    reservePoints.Add(lastPath.points[0]);
                    reservePoints.Add(lastPath.points[1]);
                }
            }
        }

        return linkPathList;
    }

    /// <summary>
    /// Turns each path into a legal Link. Both ends are retired from the item list and their level
    /// lists and given the path's degree through updateDegree. Each point is retired once, because
    /// generateLinkPathOfDegree never lets two paths share an end.
    /// </summary>
    public List<Link> generateLinkListByPath(LinkBoard linkBoard, List<LinkPath> pathList) {
        List<Link> linkList = new List<Link>();

        foreach (LinkPath path in pathList) {
            Link link = new Link();
            link.legal = true;
            link.points = new LinkPoint[2];
            link.points[0] = path.points[0];
            pointWithItemList.throwPoint(path.points[0]);
            LinkPatch patch1 = linkBoard.getLinkPatchOfPoint(path.points[0]);
            pointLevelList[patch1.level - 1].throwPoint(link.points[0]);
            int oldDegree = patch1.degree;
            patch1.degree = path.degree;
            linkBoard.updateDegree(link.points[0], true, path.degree, oldDegree);

            link.points[1] = path.points[1];
            pointWithItemList.throwPoint(path.points[1]);
            LinkPatch patch2 = linkBoard.getLinkPatchOfPoint(link.points[1]);
            pointLevelList[patch2.level - 1].throwPoint(link.points[1]);
            oldDegree = patch2.degree;
            patch2.degree = path.degree;
            linkBoard.updateDegree(link.points[1], true, path.degree, oldDegree);

            link.degree = path.degree;
            linkList.Add(link);
        }

        return linkList;
    }

    /// <summary>
    /// Scans pairs i &lt; j of live item points in list order and returns the first pair that
    /// isLinkNormal accepts at degree 1. Unlike the other generators, it retires no points and
    /// changes no degrees. It returns null when fewer than two points are live or no pair
    /// qualifies.
    /// </summary>
    public Link generateFirstLevelLink(LinkBoard linkBoard) {
        Link link = null;
        bool hasLink = false;

        for (int i = 0; i < pointWithItemList.offset - 1; i ++) {
            LinkPoint point1 = pointWithItemList.pointList[i];
            LinkPatch patch1 = linkBoard.getLinkPatchOfPoint(point1);

            for (int j = i + 1; j < pointWithItemList.offset; j ++) {
                LinkPoint point2 = pointWithItemList.pointList[j];

                if (patch1.isLinkNormal(linkBoard, point2, 1).legal) {
                    link = new Link();
                    link.legal = true;
                    link.points = new LinkPoint[2];
                    link.points[0] = point1;
                    link.points[1] = point2;
                    link.degree = 1;

                    hasLink = true;
                    break;
                }
            }

            if (hasLink) {
                break;
            }
        }

        return link;
    }
}
