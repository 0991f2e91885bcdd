/*
 * Reads a pair of integer cells as one TableDataArray element, valid only when neither is -1.
 */
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class TwoIntDataArrayElement : ITableDataArrayElement
    {
        public int First;
        public int Second;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref First);
            s.Parse(lineIndex, ref Second);
        }

        public bool Valid => First != -1 && Second != -1;

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            // Skips two cells, matching the two that MapData reads.
            s.SkipField(lineIndex);
            s.SkipField(lineIndex);
        }
    }
}
