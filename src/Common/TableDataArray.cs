/*
 * Collects up to a fixed number of same-typed elements from consecutive cells of one table row.
 * Each element type reads and skips its own number of cells. An invalid element either ends the
 * read or is dropped, and an exception ends it after logging. When a read ends early, the
 * remaining slots are skipped so that the columns after the array stay aligned.
 */
using System;
using System.Collections.Generic;
using com.bribevex;

namespace com.bribevex.Common
{
    public class TableDataArray<T> : ICloneable where T : class, ITableDataArrayElement, new()
    {
        public readonly List<T> Elements = new List<T>();
        private int _maxCount;

        /// <summary>
        /// Scratch element filled for each slot. It is kept only when valid, and then a fresh one
        /// is made, so an invalid element is reused for the next slot.
        /// </summary>
        private T _mapElement = new T();

        public TableDataArray(int maxCount)
        {
            _maxCount = maxCount;
        }

        protected TableDataArray(List<T> elements)
        {
            Elements.AddRange(elements);
            // The slot count becomes the list's length, and SkipField then skips that many cells.
            _maxCount = Elements.Count;
        }

        public virtual void MapData(ITableSerializer s, int lineIndex, bool isStopAfterInvalid = true)
        {
            // i is incremented in the test, so inside the body it runs from 1 to _maxCount and
            // equals the number of slots read so far.
            for (int i = 0; i++ < _maxCount;)
            {
                try
                {
                    _mapElement.MapData(s, lineIndex);

                    if (!_mapElement.Valid)
                    {
                        if (isStopAfterInvalid)
                        {
                            // Skips the _maxCount - i slots left. With 3 slots and the first one
                            // invalid, i is 1 and two more slots are skipped.
                            for (int k = i; k < _maxCount; k++)
                            {
                                _mapElement.SkipField(s, lineIndex);
                            }

                            return;
                        }

                        // Without stopping, the invalid slot is dropped and reading goes on with
                        // the next slot.
                        continue;
                    }

                    Elements.Add(_mapElement);
                    _mapElement = new T();
                }
                catch (Exception e)
                {
                    LogManager.LogException(e);
                    // The rest of the slots are skipped, so later columns of the row stay aligned.
                    for (int k = i; k < _maxCount; k++)
                    {
                        _mapElement.SkipField(s, lineIndex);
                    }

                    return;
                }
            }
        }

        public void SkipField(ITableSerializer s, int lineIndex)
        {
            for (int i = 0; i < _maxCount; i++)
            {
                s.SkipField(lineIndex);
            }
        }

        public int Count => Elements.Count;

        /// <summary>
        /// Out-of-range indexes return null instead of throwing.
        /// </summary>
        public T this[int index] => index < 0 || index >= Elements.Count ? null : Elements[index];

        public object Clone()
        {
            // Shallow copy: the clone shares the Elements list and the scratch element with this
            // array.
            return MemberwiseClone();
        }

        public TableDataArray<T> AddRangle(TableDataArray<T> tableDataArray)
        {
            // The slot count grows by the other array's count and its elements are appended;
            // returns this so calls can be chained.
            _maxCount += tableDataArray._maxCount;
            Elements.AddRange(tableDataArray.Elements);
            return this;
        }

        public void Clear(int maxCount)
        {
            _maxCount = maxCount;
            Elements.Clear();
        }
    }
}
