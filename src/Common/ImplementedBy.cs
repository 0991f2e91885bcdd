/*
 * Declares a property attribute that holds a type and an injection binding scope. The scope is
 * SINGLE_CONTEXT when the constructor is not given one.
 */
using System;
using strange.extensions.injector.api;

namespace com.bribevex.Common
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ImplementedBy : Attribute
    {

        public ImplementedBy(Type t, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT) {
            DefaultType = t;
            Scope = scope;
        }

        public Type DefaultType { get; set; }
        public InjectionBindingScope Scope { get; set; }
    }
}
