/*
 * Maps a localization row holding one string per language.
 */
using System;

namespace com.bribevex.Common
{
    public class TableTemplateLanguage : TableTemplateBase
    {
        /// <summary>
        /// Sized by LanguageManager.LanguageTypeCount, which also sets how many columns MapData
        /// reads.
        /// </summary>
        public String[] Contents = new String[LanguageManager.LanguageTypeCount];

        public TableTemplateLanguage(int lineIndex) : base(lineIndex)
        {
        }

        public override void MapData(ITableSerializer s)
        {
            base.MapData(s);

            for (int i = 0; i < Contents.Length; i++)
            {
                s.Parse(LineIndex, ref Contents[i]);
            }
        }

        public override void PostImportData()
        {
        }

        public String GetContent(LanguageType language)
        {
            // Casts the language to an index, so column i must hold the text for the LanguageType
            // whose value is i.
            return Contents[(int) language];
        }
    }
}
