/*
 * Declares a data-free marker attribute that can be placed once on a constructor.
 */
using System;
using strange.extensions.injector.api;

namespace com.bribevex.Common
{
    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
    public class Construct : Attribute
    {
        public Construct()
        {

        }
    }
}
