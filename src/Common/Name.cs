/*
 * Declares a parameter attribute that holds a name of any type. It is allowed once per parameter
 * and is not inherited.
 */
using System;
using strange.extensions.injector.api;

namespace com.bribevex.Common
{
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
    public class Name : Attribute
    {

        public Name(object n)
        {
            name = n;
        }

        public object name { get; set; }
    }
}
