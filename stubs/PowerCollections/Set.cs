// Replacement for Wintellect PowerCollections (plain, the members the game calls): Set, an unordered collection without duplicates.
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class Set<T> : HashSet<T>
    {
        public T[] ToArray()
        {
            T[] array = new T[Count];
            CopyTo(array);
            return array;
        }

        public List<T> ToList()
        {
            return new List<T>(this);
        }
    }
}
