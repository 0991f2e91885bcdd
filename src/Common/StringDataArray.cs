/*
 * Holds a bounded list of string cells read from one row and compares it, position by position
 * with ordinal comparison, against a plain string array.
 */
using System;
using com.bribevex;
using com.bribevex.Common;

namespace com.bribevex.Common
{
    public class StringDataArray : TableDataArray<StringDataArrayElement>
    {
        public StringDataArray(int maxCount) : base(maxCount)
        {
        }

        public bool IsEqual(string[] values)
        {
            // When the array is empty the length check is skipped and the loop never runs, so any
            // input, even null, compares equal.
            if (Count > 0)
            {
                if (values == null || Count != values.Length)
                {
                    return false;
                }
            }

            for (int i = Count - 1; i >= 0; i--)
            {
                if (String.Compare(Elements[i].Param, values[i], StringComparison.Ordinal) != 0)
                {
                    return false;
                }
            }

            return true;
        }
    }
}
