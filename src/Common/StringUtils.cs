/*
 * Converts table cells into numbers, flags, int arrays and enum values. Numbers parse with the
 * invariant culture, so a cell such as "1.5" reads the same on any device locale. The number
 * parsers throw on malformed or out-of-range text, and ToIntArray passes those errors on, while
 * ToEnum falls back to a default.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Conversions of table cells; numbers use the invariant culture.
    /// </summary>
    public static class StringUtils
    {
        public static readonly Color ColorOrange = new Color(1f, 0.5f, 0f, 1f);

        public static int ToInt(string s)
        {
            return int.Parse(s, CultureInfo.InvariantCulture);
        }

        public static uint ToUInt(string s)
        {
            return uint.Parse(s, CultureInfo.InvariantCulture);
        }

        public static long ToLong(string s)
        {
            return long.Parse(s, CultureInfo.InvariantCulture);
        }

        public static ulong ToULong(string s)
        {
            return ulong.Parse(s, CultureInfo.InvariantCulture);
        }

        public static float ToFloat(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// "1", "true" and "True" are true; "0" and "false" are false.
        /// </summary>
        public static bool ToBool(string s)
        {
            int number;
            // Any integer text counts, so "2" and "-1" are also true. Other text goes to
            // bool.Parse, which ignores case and throws on anything else.
            if (int.TryParse(s, out number))
            {
                return number != 0;
            }
            return bool.Parse(s);
        }

        public static int[] ToIntArray(string s, string separator)
        {
            // StringSplitOptions.None keeps empty parts, so "1,,2" split on "," makes ToInt throw
            // on the empty middle part. "1,2,3" gives [1, 2, 3].
            string[] parts = s.Split(new[] { separator }, StringSplitOptions.None);
            int[] values = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                values[i] = ToInt(parts[i]);
            }
            return values;
        }

        /// <summary>
        /// By member name (or number); anything else gives the default.
        /// </summary>
        public static T ToEnum<T>(string s, T defaultValue)
        {
            try
            {
                // A non-enum T returns the default without parsing. Member names match
                // case-sensitively.
                return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), s.Trim()) : defaultValue;
            }
            catch (ArgumentException)
            {
                return defaultValue;
            }
        }
    }
}
