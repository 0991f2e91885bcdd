using System.Globalization;
using UnityEngine.UI;

namespace com.bribevex.Common
{
    /// <summary>
    /// Text shortcuts the views call.
    /// </summary>
    public static class TextHelper
    {
        /// <summary>The parts linked into one text, e.g. {"IdiomMain", "PlayYunAction"} gives "IdiomMainPlayYunAction".</summary>
        public static string LinkText(this string[] texts)
        {
            return string.Concat(texts);
        }

        /// <summary>Shows the text on a Text that may be missing.</summary>
        public static void SetText(this Text text, string value)
        {
            if (text != null)
            {
                text.text = value;
            }
        }

        /// <summary>The whole number a text holds, 0 when it holds none.</summary>
        public static int ToInt(this string s)
        {
            int value;
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>The enum member a text names, defaultValue when it names none (as StringUtils.ToEnum).</summary>
        public static T ToEnum<T>(this string s, T defaultValue)
        {
            return StringUtils.ToEnum(s, defaultValue);
        }
    }
}
