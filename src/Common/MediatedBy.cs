/*
 * Declares a class attribute that holds a mediator type. One class may carry several, one for each
 * mediator.
 */
using System;
using strange.extensions.injector.api;

namespace com.bribevex.Common
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MediatedBy : Attribute
    {

        public MediatedBy(Type t) {
            MediatorType = t;
        }
        public Type MediatorType { get; set; }

    }
}
