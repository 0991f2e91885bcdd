using System;
using System.Collections.Generic;

namespace com.bribevex.Context.Game3D
{
    /// <summary>
    /// A block-puzzle map, read with JsonUtility from Resources "Config/&lt;mapid&gt;"
    /// (Utils.GetConfigByMapName). Elements holds Row * Column cells, row by row from the bottom
    /// left: cell id = y * Column + x. A 2x2 element is given at its bottom-left cell; its other
    /// three cells are skipped when the board is built. GameData.OnOperationStart also saves the
    /// board in this form to undo a move.
    /// </summary>
    [Serializable]
    public class MapConfig
    {
        public int Column;
        public int Row;
        public List<ElementConfig> Elements = new List<ElementConfig>();
    }
}
