using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// The text_dict table's texts in the current language, by TextDictType.
    /// </summary>
    public class TextDict
    {
        private readonly Dictionary<int, string> _texts = new Dictionary<int, string>();

        public void ReInit()
        {
            _texts.Clear();
            ManagerMediator.DataManager.TableTemplatesForeach<TableTemplateTextDict>(row => _texts[row.TemplateId] = row.GetText());
        }

        /// <summary>
        /// The text with {0}, {1}... replaced by args; empty when the id has no row.
        /// </summary>
        public string GetString(TextDictType type, params object[] args)
        {
            string text;
            if (!_texts.TryGetValue((int)type, out text))
            {
                LogManager.LogWarning("text_dict has no row ", (int)type);
                return string.Empty;
            }
            return args.Length == 0 ? text : string.Format(text, args);
        }
    }
}
