/*
 * Declares a class attribute that holds an optional interface type, an optional name of any type,
 * and an injection binding scope. One class may carry several of these attributes. Constructors
 * that do not take an interface or a name leave those properties null.
 */
using System;
using strange.extensions.injector.api;

namespace com.bribevex.Common
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class Implements : Attribute
    {
        /// <summary>
        /// Leaves Scope at the enum's zero value. The constructors that take a type default it to
        /// SINGLE_CONTEXT instead.
        /// </summary>
        public Implements() {

        }

        public Implements(InjectionBindingScope scope)
        {
            Scope = scope;
        }

        public Implements(Type t, InjectionBindingScope scope = InjectionBindingScope.SINGLE_CONTEXT) {
            DefaultInterface = t;
            Scope = scope;
        }

        public Implements(InjectionBindingScope scope,object name)
        {
            Scope = scope;
            Name = name;
        }

        public Implements(Type t, InjectionBindingScope scope,object name)
        {
            DefaultInterface = t;
            Name = name;
            Scope = scope;
        }

        public object Name { get; set; }
        public Type DefaultInterface { get; set; }

        public InjectionBindingScope Scope { get; set; }
    }
}
