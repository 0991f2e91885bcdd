/*
 * Maps a red-coin row of a float money amount, a login-day count, a video count and a charge id,
 * read in that column order; PostImportData adds nothing.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplateListRedCoin : TableTemplateBase
    {
        public Single money;
        public Int32 loginDays;
        public Int32 videoCount;
        public Int32 chargeID;
        
        public TableTemplateListRedCoin(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref money);
            s.Parse(LineIndex, ref loginDays);
            s.Parse(LineIndex, ref videoCount);
            s.Parse(LineIndex, ref chargeID);
        }

		public override void PostImportData()
        {
        }
    }
}
