using System;

namespace com.bribevex.Common
{
    public static class TypeUtils
    {
        /// <summary>
        /// The enum's member named Invalid, or -1 when it has none.
        /// </summary>
        public static T GetEnumInvalid<T>()
        {
            if (Enum.IsDefined(typeof(T), "Invalid"))
            {
                return (T)Enum.Parse(typeof(T), "Invalid");
            }
            return (T)Enum.ToObject(typeof(T), -1);
        }

        public static bool IsEnumDefined<T>(T value)
        {
            return Enum.IsDefined(typeof(T), value);
        }
    }
}
