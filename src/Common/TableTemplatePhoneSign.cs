/*
 * Maps a sign-in row of a number, a day string, a description and a sprite icon enum, read in that
 * order after the base columns; nothing is derived on import.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplatePhoneSign : TableTemplateBase
    {
        public Int32 Num;
        public String Day;
        public String Desc;

        public SpriteId Icon;

        public TableTemplatePhoneSign(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref Num);
            s.Parse(LineIndex, ref Day);
            s.Parse(LineIndex, ref Desc);
            s.Parse(LineIndex, ref Icon,TypeUtils.GetEnumInvalid<SpriteId>());
        }

        public override void PostImportData()
        {
        }
    }
}
