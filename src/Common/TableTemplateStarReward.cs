/*
 * Maps a star-reward row of an index, parallel item id and amount lists, and a Next integer, read
 * in that column order.
 */
using System;
using com.bribevex;
using com.bribevex.Common;
using com.bribevex.Context.UI;

namespace com.bribevex.Common
{
	public class TableTemplateStarReward : TableTemplateBase, ITableTemplateEnum
    {
		public int Index;

		public int[] ItemID;

		public int[] ItemNumber;

		public int Next;

		public TableTemplateStarReward(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

			s.Parse(LineIndex, ref Index);
			s.Parse(LineIndex, ref ItemID);
			s.Parse(LineIndex, ref ItemNumber);
			s.Parse(LineIndex, ref Next);
		}

		
        public string EnumString
        {
            get
            {
                // EnumString and Comment both return empty text rather than a row field.
                return "";
            }
        }

		public string Comment
		{
			get
			{
				return "";
			}
		}
    }
}
