using UnityEngine.UI;

namespace com.bribevex.Common
{
    /// <summary>
    /// The current language and the language table's texts in it.
    /// </summary>
    public static class LanguageManager
    {
        public const int LanguageTypeCount = 1;

        public static LanguageType LanguageType = LanguageType.Chinese;

        /// <summary>
        /// The language row's text; empty when the id has no row.
        /// </summary>
        public static string ToContent(int id)
        {
            TableTemplateLanguage row = ManagerMediator.DataManager.GetTableData<TableTemplateLanguage>(id);
            return row == null ? string.Empty : row.GetContent(LanguageType);
        }

        public static void SetText(Text text, string content)
        {
            text.text = content;
        }
    }
}
