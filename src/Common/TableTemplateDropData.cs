/*
 * Reads one drop entry, a matter id and a probability, as a two-cell TableDataArray element.
 */
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class TableTemplateDropData : ITableDataArrayElement
    {
        public int MatterId;
        public int Prob;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref MatterId);
            s.Parse(lineIndex, ref Prob);
        }

        /// <summary>
        /// A matter id of -1 marks an empty slot.
        /// </summary>
        public bool Valid => MatterId != -1;

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            // Skips both cells, so an unread slot takes the same width as a parsed one.
            s.SkipField(lineIndex);
            s.SkipField(lineIndex);
        }
    }
}
