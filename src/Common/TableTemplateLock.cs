/*
 * Maps a lock row of two integers, Type and Value; for ITableTemplateEnum the Type number as text
 * is the enum name and Value is the comment.
 */
using System;
using com.bribevex.Common;

namespace com.bribevex.Common
{
	public class TableTemplateLock : TableTemplateBase, ITableTemplateEnum
    {
		public int Type;

		public int Value;

		public TableTemplateLock(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

			s.Parse(LineIndex, ref Type);
			s.Parse(LineIndex, ref Value);
		}

		
        public string EnumString
        {
            get
            {
                // Rows with the same Type produce the same enum name.
                return this.Type.ToString();
            }
        }

		public string Comment
		{
			get
			{
                return this.Value.ToString();
			}
		}
    }
}
