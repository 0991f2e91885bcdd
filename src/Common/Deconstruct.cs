/*
 * Declares a data-free marker attribute that can be placed at most once on a method.
 */
using System;
using strange.extensions.injector.api;

namespace com.bribevex.Common
{
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class Deconstruct : Attribute
    {
        public Deconstruct()
        {

        }
    }
}
