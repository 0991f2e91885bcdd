/*
 * Maps a pocket-money row of a float money amount and a charge id, read in that column order after
 * the base columns.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplateListPocketMoney : TableTemplateBase
    {
        public Single money;
        public Int32 chargeID;

        public TableTemplateListPocketMoney(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref money);
            s.Parse(LineIndex, ref chargeID);
        }

		public override void PostImportData()
        {
        }
    }
}
