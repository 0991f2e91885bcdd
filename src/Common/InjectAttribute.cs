using System;
using strange.extensions.injector.api;
using UnityEngine;

namespace com.bribevex.Common
{
    /// <summary>
    /// Marks a field or property for injection. The parameterless constructor leaves name null. canBeNull is
    /// false unless it is set.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class Inject : Attribute
    {
        public Inject()
        {

        }
        
        public Inject(object n)
        {
            name = n;
        }

        public object name { get; set; }

        public bool canBeNull { get; set; }
    }
}

namespace com.bribevex.Common
{
    /// <summary>
    /// A field marker that carries no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class CanBeNullAttribute : Attribute
    {
        public CanBeNullAttribute()
        {

        }
    }
}
