/*
 * Reads one integer cell of a table row as a TableDataArray element, so a row can carry a bounded
 * list of integers.
 */
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class IntDataArrayElement : ITableDataArrayElement
    {
        public int Param;
        
        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref Param);
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
        }

        /// <summary>
        /// A parsed -1 marks an empty slot, which makes TableDataArray stop or drop this element.
        /// </summary>
        public bool Valid => Param != -1;
    }
}
