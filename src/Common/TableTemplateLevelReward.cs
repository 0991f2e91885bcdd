/*
 * Maps a level-reward row of a level string with parallel lists of item ids and item amounts; the
 * level string is both the enum name and the comment.
 */
using System;
using com.bribevex.Common;

namespace com.bribevex.Common
{
	public class TableTemplateLevelReward: TableTemplateBase, ITableTemplateEnum
    {
		public string Level;

		/// <summary>
		/// ItemID and ItemNumber pair by index, and their lengths are not compared here.
		/// </summary>
		public Int32[] ItemID;

		public Int32[] ItemNumber;

		public TableTemplateLevelReward(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

			s.Parse(LineIndex, ref Level);
			s.Parse(LineIndex, ref ItemID);
			s.Parse(LineIndex, ref ItemNumber);
		}

		
        public string EnumString
        {
            get
            {
                return this.Level;
            }
        }

		public string Comment
		{
			get
			{
				return this.Level;
			}
		}
    }
}
