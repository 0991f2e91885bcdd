/*
 * Holds per-patch-level counters that pace link generation on a LinkBoard. For one degree,
 * fixCountFromBarrierData reads this level's min and max counts from BarrierData and picks
 * linkExpect, the number of links to try. generateLinkNormal or generateLinkPathOfDegree then make
 * links through the board's point cache and add each success to linkCount. The SecondRound
 * variants retry with whatever quota linkMax minus linkCount still leaves, so
 * fixCountFromBarrierData must have raised linkMax first.
 */
using System;
using UnityEngine;

public class ItemLayContext {
    public int patchLevel { get; set; }
    public int linkMax { get; set; }
    public int linkExpect { get; set; }
    public int linkQuota { get; set; }
    public int linkCount { get; set; }

    public static ItemLayContext[] buildLayContexts() {
        // Index i holds level i + 1, matching the 1-based levels that LinkPointCache maps to index
        // level - 1.
        ItemLayContext[] itemLayContexts = new ItemLayContext[LinkPatch.PatchLevelTotal];

        for (int i = 0; i < itemLayContexts.Length; i ++) {
            itemLayContexts[i] = new ItemLayContext();
            itemLayContexts[i].init(i + 1);
        }
        return itemLayContexts;
    }

    public void init(int patchLevel) {
        this.patchLevel = patchLevel;
    }

    /// <summary>
    /// Returns the first area whose level matches, or null when none does.
    /// </summary>
    public PatchAreaData selectPatchAreaData(BarrierData barrierData, int level) {
        foreach (PatchAreaData areaData in barrierData.areaData) {
            if (areaData.level == level) {
                return areaData;
            }
        }
        return null;
    }

    public LinkDegreeData selectLinkDegreeData(PatchAreaData areaData, int degree) {
        if (areaData.degreeDatas == null) {
            return null;
        }

        foreach (LinkDegreeData degreeData in areaData.degreeDatas) {
            if (degreeData.degree == degree) {
                return degreeData;
            }
        }
        return null;
    }

    public void fixCountFromBarrierData(LinkBoard linkBoard, BarrierData barrierData, int degree) {
        PatchAreaData areaData = selectPatchAreaData(barrierData, patchLevel);
        // Missing configuration for this level or degree sets linkExpect to 0, so the generate
        // calls make no links. linkMax and linkQuota stay unchanged.
        if (areaData is null) {
            linkExpect = 0;
            return;
        }

        LinkDegreeData degreeData = selectLinkDegreeData(areaData, degree);
        if (degreeData is null) {
            linkExpect = 0;
            return;
        }

        // Unused quota from earlier degrees carries over. With linkMax 5 and linkCount 3, the
        // quota is 2; for minCount 1 and maxCount 4, linkMax becomes 9 and linkExpect is drawn
        // from 3 to 6, because the int Random.Range excludes its upper bound.
        linkQuota = linkMax - linkCount;
        linkMax += degreeData.maxCount;
        linkExpect = UnityEngine.Random.Range(degreeData.minCount + linkQuota, degreeData.maxCount + linkQuota + 1);
    }

    public void generateLinkNormalSecondRound(LinkBoard linkBoard, int degree) {
        linkQuota = linkMax - linkCount;
        linkExpect = linkQuota;

        generateLinkNormal(linkBoard, degree);
    }

    public void generateLinkNormal(LinkBoard linkBoard, int degree) {
        // Each try counts whether or not it succeeds, so fewer links than linkExpect may be made.
        // An illegal link changes no counts or lists.
        for (int i = 0; i < linkExpect; i ++) {
            Link link = linkBoard.pointCache.generateLinkNormal(linkBoard, patchLevel, degree);
            if (link.legal) {
                linkCount ++;
                linkBoard.itemCache.fixLinkItem(linkBoard, link);
                linkBoard.linkCache.addLink(link);

                // actualMaxDegree records the highest degree actually placed, and
                // LinkPointCache.dispelHighDegreePoints builds on it.
                if (degree > linkBoard.linkCache.actualMaxDegree) {
                    linkBoard.linkCache.actualMaxDegree = degree;
                }
            }
        }
    }

    public void generateLinkPathOfDegreeSecondRound(LinkBoard linkBoard, int degree) {
        linkQuota = linkMax - linkCount;
        linkExpect = linkQuota;

        generateLinkPathOfDegree(linkBoard, degree);
    }

    public void generateLinkPathOfDegree(LinkBoard linkBoard, int degree) {
        // Up to linkExpect paths are requested, but linkCount grows only by the number of links
        // actually returned.
        var pathList = linkBoard.pointCache.generateLinkPathOfDegree(linkBoard, patchLevel, degree, linkExpect);
        if (pathList.Count == 0) {
            return;
        }

        var linkList = linkBoard.pointCache.generateLinkListByPath(linkBoard, pathList);
        linkCount += linkList.Count;

        foreach (Link link in linkList) {
            linkBoard.itemCache.fixLinkItem(linkBoard, link);
            linkBoard.linkCache.addLink(link);
        }

        if (degree > linkBoard.linkCache.actualMaxDegree) {
            linkBoard.linkCache.actualMaxDegree = degree;
        }
    }
}
