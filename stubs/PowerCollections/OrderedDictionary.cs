// Replacement for Wintellect PowerCollections (plain, the members the game calls): OrderedDictionary, a dictionary kept sorted by key.
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    /// <summary>
    /// Keys, values and enumeration come in key order (SortedDictionary does the work).
    /// </summary>
    public class OrderedDictionary<TKey, TValue> : SortedDictionary<TKey, TValue>, IDictionary<TKey, TValue>
    {
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }
    }
}
