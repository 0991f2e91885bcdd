/*
 * Builds an instance of a type through the constructor that fits the given arguments.
 */
using System;

namespace com.bribevex.Common
{
    public static class ReflectionUtils
    {
        public static object New(Type type, params object[] args)
        {
            return Activator.CreateInstance(type, args);
        }
    }
}
