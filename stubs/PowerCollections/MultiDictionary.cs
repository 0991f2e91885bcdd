// Replacement for Wintellect PowerCollections (plain, the members the game calls): MultiDictionary, a dictionary holding several values per key.
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class MultiDictionary<TKey, TValue>
    {
        private readonly bool allowDuplicateValues;
        private readonly Dictionary<TKey, List<TValue>> values = new Dictionary<TKey, List<TValue>>();

        public MultiDictionary(bool allowDuplicateValues)
        {
            this.allowDuplicateValues = allowDuplicateValues;
        }

        /// <summary>
        /// Without duplicate values, adding a pair that is already held changes nothing.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (!values.TryGetValue(key, out List<TValue> list))
            {
                list = new List<TValue>();
                values.Add(key, list);
            }
            if (allowDuplicateValues || !list.Contains(value))
            {
                list.Add(value);
            }
        }

        public bool Contains(TKey key, TValue value)
        {
            return values.TryGetValue(key, out List<TValue> list) && list.Contains(value);
        }

        public void Clear()
        {
            values.Clear();
        }
    }
}
