/*
 * Maps a purchase row with a name, parallel lists of item ids and counts, a currency type, a price
 * and a description. PostImportData pairs the two lists into ItemInfos keyed by item id. It relies
 * on both lists having been filled by MapData.
 */
using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    public class TableTemplateItemBuy : TableTemplateBase
    {
        public String Name;
        public Int32[] ItemIds;
        public Int32[] ItemNums;
        public Int32 CurrencyType;
        public Int32 Price;
        public String Desc;

        public Dictionary<Int32, Int32> ItemInfos = new Dictionary<Int32, Int32>();

        public TableTemplateItemBuy(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);
            s.Parse(LineIndex, ref Name);
            s.Parse(LineIndex, ref ItemIds);
            s.Parse(LineIndex, ref ItemNums);
            s.Parse(LineIndex, ref CurrencyType);
            s.Parse(LineIndex, ref Price);
            s.Parse(LineIndex, ref Desc);
        }

        public override void PostImportData()
        {
            base.PostImportData();

            // Lists of different lengths throw, so ids {1,2} with counts {5} are rejected.
            if (ItemIds.Length != ItemNums.Length)
            {
                throw new ArgumentException();
            }

            for (int i = 0; i < ItemIds.Length; i++)
            {
                // Dictionary.Add throws on a repeated key, so each item id may appear only once
                // per row.
                ItemInfos.Add(ItemIds[i], ItemNums[i]);
            }
        }
    }
}
