/*
 * Maps a daily-sign row of three item ids and three float amounts into fixed three-slot arrays.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplateDailySign : TableTemplateBase
    {
        public Int32[] ItemID = new Int32[3];
        public Single[] ItemNum = new Single[3];

        public TableTemplateDailySign(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            // All ids precede all amounts in the row, so ItemID[i] pairs with ItemNum[i] only by
            // index.
            s.Parse(LineIndex, ref ItemID[0]);
            s.Parse(LineIndex, ref ItemID[1]);
            s.Parse(LineIndex, ref ItemID[2]);
            s.Parse(LineIndex, ref ItemNum[0]);
            s.Parse(LineIndex, ref ItemNum[1]);
            s.Parse(LineIndex, ref ItemNum[2]);
        }

		public override void PostImportData()
        {
        }
    }
}
