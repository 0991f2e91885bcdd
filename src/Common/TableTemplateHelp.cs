/*
 * Maps a help row of two names, a sprite id and a description; Name1 is the enum name and Desc is
 * the comment.
 */
using com.bribevex.Common;

namespace com.bribevex.Common
{
	public class TableTemplateHelp : TableTemplateBase, ITableTemplateEnum
    {
		public string Name1;

		public string Name2;

		public string Desc;

		public SpriteId SpriteId;

		public TableTemplateHelp(int lineIndex) : base(lineIndex)
        {
        }

		public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

			s.Parse(LineIndex, ref Name1);
			s.Parse(LineIndex, ref Name2);
			// The sprite column sits between Name2 and Desc, so Desc is read last even though it
			// is declared before SpriteId.
			s.Parse(LineIndex, ref SpriteId, TypeUtils.GetEnumInvalid<SpriteId>());
			s.Parse(LineIndex, ref Desc);
		}

		
        public string EnumString
        {
            get
            {
                return this.Name1;
            }
        }

		public string Comment
		{
			get
			{
				return this.Desc;
			}
		}
    }
}
