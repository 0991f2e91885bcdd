/*
 * Maps a piggy-bank level row of an integer target, a float money amount and a level number, read
 * in that column order; PostImportData adds nothing.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplatePiggyBankLevel : TableTemplateBase
    {
        public Int32 targetNum;
        public Single money;
        public Int32 level;

        public TableTemplatePiggyBankLevel(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref targetNum);
            s.Parse(LineIndex, ref money);
            s.Parse(LineIndex, ref level);
        }

		public override void PostImportData()
        {
        }
    }
}
