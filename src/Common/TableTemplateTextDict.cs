/*
 * Maps a text-dictionary row: an enum key followed by one text per language. GetText picks the
 * column for the current LanguageManager.LanguageType. Comment always shows the first language's
 * text.
 */
using System;

namespace com.bribevex.Common
{
	public class TableTemplateTextDict : TableTemplateBase, ITableTemplateEnum
    {
        public String Enum;

        public String[] Contents = new String[LanguageManager.LanguageTypeCount];

        public TableTemplateTextDict(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            s.Parse(LineIndex, ref Enum);
            for (int index = 0; index < Contents.Length; index++)
            {
                s.Parse(LineIndex, ref Contents[index]);
            }
        }

        public String GetText()
        {
            // The current language's value is used as the array index, so column order must follow
            // the LanguageType values.
            return Contents[(int) LanguageManager.LanguageType];
        }

        public String EnumString
        {
            get { return Enum; }
        }

        public string Comment
        {
            get { return Contents[0]; }
        }
    }
}
