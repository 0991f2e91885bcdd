using System;
using System.Collections.Generic;

namespace com.bribevex.SDK.Entity
{
    /// <summary>
    /// A dictionary kept in the saved record; the record's serializer writes it as a JSON object of
    /// its pairs. Keys and Values are lists in the same order, so that Keys[i] goes with
    /// Values[i].
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public new List<TKey> Keys
        {
            get { return new List<TKey>(base.Keys); }
        }

        public new List<TValue> Values
        {
            get { return new List<TValue>(base.Values); }
        }
    }

    /// <summary>
    /// Level to stars, and item id to count.
    /// </summary>
    [Serializable]
    public class LevelStarSerializableDictionary : SerializableDictionary<int, int>
    {
    }
}
