/*
 * Stores a list split at offset: entries before offset are live, and entries from offset on are
 * retired but kept. addPoint appends a point and swaps it to the live boundary. throwPoint swaps a
 * point to the last live slot and shrinks offset, and restoreOffset revives every entry. Lookups,
 * shuffles and selections touch only the live part.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LinkPointList {
    public List<LinkPoint> pointList { get; set; }
    public int offset { get; set; }

    public void init() {
        pointList = new List<LinkPoint>();
        offset = 0;
    }

    public void restoreOffset() {
        offset = pointList.Count;
    }

    /// <summary>
    /// Worked example: with [a,b,c] and offset 2 (c retired), adding d gives [a,b,c,d], and the
    /// swap of slots 2 and 3 yields [a,b,d,c] with offset 3. The new point d is live and c stays
    /// retired.
    /// </summary>
    public void addPoint(LinkPoint point) {
        pointList.Add(point);

        if (offset == pointList.Count) {
            offset ++;
        } else {
            LinkUpUtil.swapLinkPoint(pointList, offset, pointList.Count - 1);
            offset ++;
        }
    }

    /// <summary>
    /// Both passes cover every live point, and the first pass finishes before the second starts,
    /// because fixSecondLevel reads the level 1 that fixFirstLevel sets on neighbours.
    /// </summary>
    public void buildPatchLevel(LinkBoard linkBoard) {
        // level 1.
        for (int i = 0; i < offset; i ++) {
            LinkPoint point = pointList[i];
            linkBoard.getLinkPatchOfPoint(point).fixFirstLevel(linkBoard);
        }

        // level 2.
        for (int i = 0; i < offset; i ++) {
            LinkPoint point = pointList[i];
            linkBoard.getLinkPatchOfPoint(point).fixSecondLevel(linkBoard);
        }
    }

    public void selectNormaLinkPoints(LinkBoard linkBoard, LinkPoint sourcePoint, int degree, List<LinkPoint> pointOperateList) {
        for (int i = 0; i < offset; i ++) {
            LinkPatch parentPatch = linkBoard.getLinkPatchOfPoint(sourcePoint);
            LinkPoint other = pointList[i];

            if (!other.Equals(sourcePoint)) {
                LinkDesc linkDesc = parentPatch.isLinkNormal(linkBoard, other, degree);
                if (linkDesc.legal) {
                    pointOperateList.Add(other);
                }
            }
        }
    }

    /// <summary>
    /// The point must be live, since getPointIndex returns -1 for anything at or beyond offset. The
    /// order of the live points is not preserved.
    /// </summary>
    public void throwPoint(LinkPoint point) {
        int index = getPointIndex(point);

        LinkUpUtil.swapLinkPoint(pointList, index, offset - 1);
        offset --;
    }

    public int getPointIndex(LinkPoint point) {
        for (int i = 0; i < offset; i ++) {
            if (pointList[i].Equals(point)) {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Fisher–Yates shuffle over the live part only. The int Random.Range(0, i + 1) picks a slot
    /// from 0 to i inclusive.
    /// </summary>
    public void shuffle() {
        int random = 0;
        for (int i = offset - 1; i > 0; i --) {
            random = UnityEngine.Random.Range(0, i + 1);
            LinkUpUtil.swapLinkPoint(pointList, i, random);
        }
    }
}
