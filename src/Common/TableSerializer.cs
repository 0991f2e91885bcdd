/*
 * Reads typed field values out of one packed table for row objects. Each cell is a ushort index
 * into a shared string list, and every typed read turns that cell's text into the requested type.
 * A cursor per row records the next column to read. CheckRow resets it to 0, and every Parse or
 * SkipField call advances it by one whether the read succeeds, falls back to a default or throws.
 * A row object must therefore request its fields in the same order as the columns.
 */
using System;
using System.Collections.Generic;
using DataPacker;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// One instance serves one table and is shared by all its rows. Cursors are kept per row, so
    /// rows can be read in any order, but each row's fields must be read in column order.
    /// </summary>
    public class TableSerializer : ITableSerializer
    {
        private string _fileName;
        /// <summary>
        /// Rows of cells, each cell an index into _stringCashe; the outer list's length is the row
        /// count.
        /// </summary>
        private readonly List<List<ushort>> _fieldStrings;
        /// <summary>
        /// Shared string pool from the unpacker; all cell text is looked up here.
        /// </summary>
        private readonly List<string> _stringCashe;
        /// <summary>
        /// Next column to read for each row, indexed by row index.
        /// </summary>
        private int[] _currentColumns;

        /// <summary>
        /// Returns zero when no table content was given.
        /// </summary>
        public int RowCount
        {
            get
            {
                if (_fieldStrings == null) return 0;
                return _fieldStrings.Count;
            }
        }

        private int ColumnCount
        {
            get
            {
                // A null first row gives width 0, which makes any read fail the range check in
                // PreSetCheckEmpty.
                if (_fieldStrings == null || _fieldStrings.Count <= 0 || _fieldStrings[0] == null) return 0;

                return _fieldStrings[0].Count;
            }
        }

        /// <summary>
        /// _fieldStrings must be assigned before _currentColumns, since RowCount reads it to size
        /// the cursor array. For example, a 5-row table gets five cursors, all starting at 0.
        /// </summary>
        public TableSerializer(string fileName, List<List<ushort>> tableContent, List<string> stringCashe)
        {
            _fileName = fileName;
            _fieldStrings = tableContent;
            _currentColumns = new int[RowCount];
            _stringCashe = stringCashe;
        }

        /// <summary>
        /// Each non-generic Parse overload forwards to the matching private Set and returns this
        /// for chaining.
        /// </summary>
        public ITableSerializer Parse(int lineIndex, ref int value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref uint value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref bool value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Int64 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref UInt64 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref float value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref string value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref string[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref int[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref float[] value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Vector2 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Vector3 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Vector4 value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        public ITableSerializer Parse(int lineIndex, ref Color value)
        {
            Set(lineIndex, ref value);
            return this;
        }

        /// <summary>
        /// Generic overloads are meant for enums. defualtEnumValue is used for empty cells, for a
        /// non-enum T and for unreadable items.
        /// </summary>
        public ITableSerializer Parse<T>(int lineIndex, ref T value,T defualtEnumValue)
        {
            Set<T>(lineIndex, ref value,defualtEnumValue);
            return this;
        }

        public ITableSerializer Parse<T>(int lineIndex, ref T[] value, T defualtEnumValue)
        {
            Set<T>(lineIndex, ref value, defualtEnumValue);
            return this;
        }

        /// <summary>
        /// Consumes one column without reading it, keeping later fields aligned with their columns.
        /// </summary>
        public void SkipField(int lineIndex)
        {
            EndParseColumn(lineIndex);
        }

        /// <summary>
        /// Prepares a row for reading by resetting its cursor, then checks its width against row 0.
        /// A row of the wrong width returns false and has its cursor moved one column on.
        /// </summary>
        public bool CheckRow(int lineIndex)
        {
            _currentColumns[lineIndex] = 0;

            if (lineIndex < 0 || lineIndex >= _fieldStrings.Count)
            {
                LogManager.LogError("table[", _fileName, "] _fieldStrings[", lineIndex, "][", _currentColumns[lineIndex],
                    "], max row count[", _fieldStrings.Count, "]");
                return false;
            }

            // Each row is compared with row 0's width; for example, a 6-cell row in a table whose
            // first row has 7 cells is rejected.
            if (_fieldStrings[lineIndex].Count != ColumnCount)
            {
                LogManager.LogError("table[", _fileName, "] row[", lineIndex, "], column count[",
                    _fieldStrings[lineIndex].Count, "], max column count[", ColumnCount, "]");

                EndParseColumn(lineIndex);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Resolves the cell under the row's cursor to its text. It returns false with a log when
        /// the cursor is past the row's or the table's width, and false without a log when the text
        /// is null or empty. Callers then use their own default. The cursor is not moved here.
        /// </summary>
        private bool PreSetCheckEmpty(int lineIndex, ref string subString)
        {
            if (_currentColumns[lineIndex] < 0 || _currentColumns[lineIndex] >= ColumnCount ||
                _currentColumns[lineIndex] >= _fieldStrings[lineIndex].Count)
            {
                LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), "] line[", lineIndex, "], column[",
                    _currentColumns[lineIndex], "], max column count[", ColumnCount, "]");
                return false;
            }
            // Two-step lookup: the cell value picks a string from the pool. For example, a cell
            // holding 7 with pool[7] = "12" yields "12".
            subString = _stringCashe[_fieldStrings[lineIndex][_currentColumns[lineIndex]]];
            if (string.IsNullOrEmpty(subString))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty cell gives -1, not 0, so a missing int reads as -1. Conversion errors are
        /// logged and leave value as it was.
        /// </summary>
        private void Set(int lineIndex, ref int value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = -1;
                    return;
                }

                value = StringUtils.ToInt(subString);
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                    lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                // The finally advances the cursor on every path, including the early return and
                // exceptions; the other readers below follow the same pattern.
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// An empty cell gives UInt32.MaxValue.
        /// </summary>
        private void Set(int lineIndex, ref uint value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = UInt32.MaxValue;
                    return;
                }

                value = StringUtils.ToUInt(subString);
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                    lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Unlike the numeric readers, an empty bool cell is logged as an error before falling back
        /// to false.
        /// </summary>
        private void Set(int lineIndex, ref bool value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex) , "] has invalid value in _fieldStrings[",
                  lineIndex, "][", _currentColumns[lineIndex], "] string:", subString);
                    value = false;
                    return;
                }

                value = StringUtils.ToBool(subString);
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                    lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// An empty cell gives 0; the UInt64 reader below does the same.
        /// </summary>
        private void Set(int lineIndex, ref Int64 value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = 0;
                    return;
                }

                value = StringUtils.ToLong(subString);
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        private void Set(int lineIndex, ref UInt64 value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = 0;
                    return;
                }

                value = StringUtils.ToULong(subString);
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// An empty cell gives 0.
        /// </summary>
        private void Set(int lineIndex, ref float value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = 0f;
                    return;
                }

                value = StringUtils.ToFloat(subString);
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Conversion goes through StringUtils.ToFloat, as in the float reader; an empty cell gives
        /// 0.
        /// </summary>
        private void Set(int lineIndex, ref double value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = 0f;
                    return;
                }

                value = StringUtils.ToFloat(subString);
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// The text is written straight into value. An empty or out-of-range cell leaves
        /// string.Empty, so a string field is not null after a read that does not throw.
        /// </summary>
        private void Set(int lineIndex, ref string value)
        {
            try
            {
                if (!PreSetCheckEmpty(lineIndex, ref value))
                {
                    value = string.Empty;
                }
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Splits on '|' and keeps empty pieces, so "a||b" gives three items with an empty middle
        /// one. An empty cell gives an empty array.
        /// </summary>
        private void Set(int lineIndex, ref string[] value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = new string[0];
                    return;
                }

                value = subString.Split('|');
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// StringUtils.ToIntArray splits the '|'-separated list; an empty cell gives an empty
        /// array.
        /// </summary>
        private void Set(int lineIndex, ref int[] value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = new int[0];
                    return;
                }

                value = StringUtils.ToIntArray(subString, "|");
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Each '|'-separated piece becomes one float, so "0.5|2" gives {0.5, 2}. An empty piece is
        /// logged but still passed to ToFloat.
        /// </summary>
        private void Set(int lineIndex, ref float[] value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = new float[0];
                    return;
                }

                String[] subStrings = subString.Split('|');

                value = new float[subStrings.Length];

                for (int i = 0; i < subStrings.Length; i++)
                {
                    if(string.IsNullOrEmpty(subStrings[i]))  LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " has invalid value in _fieldStrings[",
                        lineIndex, "][", _currentColumns[lineIndex], "]");
                    value[i] = StringUtils.ToFloat(subStrings[i]);
                }
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Needs exactly two '|'-separated pieces: "1.5|2" gives (1.5, 2). "1|2|3" is logged and
        /// gives Vector2.zero, as does an empty cell.
        /// </summary>
        private void Set(int lineIndex, ref Vector2 value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = Vector2.zero;
                    return;
                }

                String[] subStrings = subString.Split('|');

                if (2 != subStrings.Length)
                {
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " is not a Vector2 in _fieldStrings[",
                       lineIndex, "][", _currentColumns[lineIndex] + "]");
                    value = Vector2.zero;
                    return;
                }

                value = new Vector2(
                       StringUtils.ToFloat(subStrings[0]),
                       StringUtils.ToFloat(subStrings[1]));
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Works like the Vector2 reader but needs exactly three pieces.
        /// </summary>
        private void Set(int lineIndex, ref Vector3 value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = Vector3.zero;
                    return;
                }

                String[] subStrings = subString.Split('|');

                if (3 != subStrings.Length)
                {
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex),
                        " is not a Vector3 in _fieldStrings[",lineIndex, "][",_currentColumns[lineIndex] + "]");
                    value = Vector3.zero;
                    return;
                }

                value = new Vector3(
                       StringUtils.ToFloat(subStrings[0]),
                       StringUtils.ToFloat(subStrings[1]),
                       StringUtils.ToFloat(subStrings[2]));
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// Works like the Vector2 reader but needs exactly four pieces.
        /// </summary>
        private void Set(int lineIndex, ref Vector4 value)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = Vector4.zero;
                    return;
                }

                String[] subStrings = subString.Split('|');

                if (4 != subStrings.Length)
                {
                    LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " is not a Vector4 in _fieldStrings[",
                       lineIndex, "][", _currentColumns[lineIndex] + "]");
                    value = Vector4.zero;
                    return;
                }

                value = new Vector4(
                       StringUtils.ToFloat(subStrings[0]),
                       StringUtils.ToFloat(subStrings[1]),
                       StringUtils.ToFloat(subStrings[2]),
                       StringUtils.ToFloat(subStrings[3]));
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }


        /// <summary>
        /// This reader has no finally of its own, because the Vector3 read below already advances
        /// the cursor once; it therefore consumes exactly one column too.
        /// </summary>
        private void Set(int lineIndex, ref Color value)
        {
            try
            {
                /*
                 * 此处的规则，三个数字分别标识颜色的RGB
                 * 但是数值范围为0至255
                 * 会被转换为0至1的数值
                 */
                Vector3 v = Vector3.one;
                Set(lineIndex, ref v);
                // Scales 0 to 255 down to 0 to 1, so "255|128|0" gives r = 1, g ≈ 0.502, b = 0. A
                // malformed cell gives Vector3.zero, which is black.
                v = v * (1f / 255f);
                // Only r, g and b are written; alpha keeps whatever value it held before.
                value.r = v.x;
                value.g = v.y;
                value.b = v.z;
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
        }


        /// <summary>
        /// value is set to the default first, so a non-enum T, an empty cell or an out-of-range
        /// cursor all leave the default. The column is still consumed in each case.
        /// </summary>
        private void Set<T>(int lineIndex, ref T value, T defualtEnumValue)
        {
            try
            {
                value = defualtEnumValue;

                if (!typeof (T).IsEnum)
                {
                    return;                    
                }
                
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    return;
                }

                // StringUtils.ToEnum receives the same default to fall back on when it cannot
                // convert the text.
                value = StringUtils.ToEnum<T>(subString, defualtEnumValue);
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

         /// <summary>
         /// An empty cell gives an empty array. For a non-enum T the array is left as the caller
         /// had it, though the column is still consumed.
         /// </summary>
         private void Set<T>(int lineIndex, ref T[] value,T defualtEnumValue)
        {
            try
            {
                string subString = string.Empty;

                if (!PreSetCheckEmpty(lineIndex, ref subString))
                {
                    value = new T[0];
                    return;
                }

                if (!typeof(T).IsEnum)
                {
                    return;
                }

                String[] subStrings = subString.Split('|');

                value = new T[subStrings.Length];

                // Every slot starts as the default, and empty pieces are logged and keep it. For
                // example, "A||B" gives {A, default, B} when A and B convert.
                for (int i = 0; i < subStrings.Length; i++)
                {
                    value[i] = defualtEnumValue;
                    if(string.IsNullOrEmpty(subStrings[i]))  LogManager.LogError("table[", _fileName, "] id[", GetRowId(lineIndex), " has invalid value in _fieldStrings[",
                        lineIndex, "][", _currentColumns[lineIndex], "]");
                    else{ value[i] = StringUtils.ToEnum<T>(subStrings[i], defualtEnumValue);}
                }
            }
            catch (Exception ex)
            {
                LogManager.LogException("table[", _fileName, "] id[", GetRowId(lineIndex), "] has invalid value in _fieldStrings[",
                   lineIndex, "][", _currentColumns[lineIndex], "] because of ", ex);
            }
            finally
            {
                EndParseColumn(lineIndex);
            }
        }

        /// <summary>
        /// This is the only place a cursor moves; it is called from the readers' finally blocks,
        /// from SkipField and from CheckRow.
        /// </summary>
        private void EndParseColumn(int lineIndex)
        {
            _currentColumns[lineIndex]++;
        }

        /// <summary>
        /// Used to label log messages: converts the row's first cell to an int. It returns -1 for a
        /// row index outside the table.
        /// </summary>
        private int GetRowId(int lineIndex)
        {
            if (_fieldStrings == null || lineIndex < 0 || lineIndex >= RowCount)
                return -1;

            return StringUtils.ToInt(_stringCashe[_fieldStrings[lineIndex][0]]);
        }
    }
}
