/*
 * Declares a method attribute with an integer priority. The priority stays zero when the
 * parameterless constructor is used.
 */
using System;
using strange.extensions.injector.api;

namespace com.bribevex.Common
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class PostConstruct : Attribute
    {
        public PostConstruct()
        {

        }

        public PostConstruct(int p)
        {
            priority = p;
        }

        public int priority { get; set; }
    }
}
