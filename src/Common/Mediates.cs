/*
 * Declares a class attribute, allowed once per class, that holds a view type.
 */
using System;
using strange.extensions.injector.api;

namespace com.bribevex.Common
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class Mediates : Attribute
    {

        public Mediates(Type t) {
            ViewType = t;
        }
        public Type ViewType { get; set; }

    }
}
