/*
 * Maps a target row of a name, two integer element codes for type and color, and a texture name,
 * read in that order; the name is both the enum name and the comment.
 */
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
	public class TableTemplateTarget : TableTemplateBase, ITableTemplateEnum
    {
		public string Name;

        /// <summary>
        /// Kept as plain integers, so no enum fallback is passed to Parse.
        /// </summary>
        public int ElementType;

        public int ElementColor;

		public string TextureName;

		public TableTemplateTarget(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref Name);
            s.Parse(LineIndex, ref ElementType);
            s.Parse(LineIndex, ref ElementColor);
            s.Parse(LineIndex, ref TextureName);
		}

		public string EnumString
        {
            get
            {
                return this.Name;
            }
        }

		public string Comment
		{
			get
			{
				return this.Name;
			}
		}
    }
}
