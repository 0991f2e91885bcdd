/*
 * Maps a row holding a single string, Content, read after the base columns; PostImportData is
 * empty.
 */
using System;

namespace com.bribevex.Common
{
	public class TableTemplateWrongTextDict : TableTemplateBase
    {
        public String Content;

        public TableTemplateWrongTextDict(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref Content);
        }

		public override void PostImportData()
        {
        }
    }
}
