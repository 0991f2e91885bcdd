/*
 * Reads one string cell of a table row as a TableDataArray element.
 */
using System;
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class StringDataArrayElement : ITableDataArrayElement
    {
        public string Param;

        public void MapData(ITableSerializer s, int lineIndex)
        {
            s.Parse(lineIndex, ref Param);
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            s.SkipField(lineIndex);
        }

        /// <summary>
        /// Null or empty text counts as invalid, so a blank cell ends the array or is dropped from
        /// it.
        /// </summary>
        public bool Valid => !String.IsNullOrEmpty(Param);
    }
}
