using System;
using System.Collections.Generic;

namespace com.bribevex.Common
{
    /// <summary>
    /// List shortcuts the views call.
    /// </summary>
    public static class ContainerUtils
    {
        /// <summary>The items in a new list, only those filter keeps when it is given.</summary>
        public static List<T> ToList<T>(this IEnumerable<T> source, Func<T, bool> filter = null)
        {
            var list = new List<T>();
            foreach (var item in source)
            {
                if (filter == null || filter(item))
                {
                    list.Add(item);
                }
            }
            return list;
        }

        /// <summary>Cuts the list to size, or grows it to size with items made by create.</summary>
        public static void Resize<T>(this List<T> list, int size, Func<T> create)
        {
            if (list.Count > size)
            {
                list.RemoveRange(size, list.Count - size);
            }
            while (list.Count < size)
            {
                list.Add(create());
            }
        }
    }
}
