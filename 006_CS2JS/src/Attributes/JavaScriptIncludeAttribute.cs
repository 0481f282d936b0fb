/*
 * Attribute, repeatable on a class, carrying a file name and an inclosure flag that defaults to
 * true.
 */
using System;

namespace CS2JS.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class JavaScriptIncludeAttribute : Attribute
    {
        public JavaScriptIncludeAttribute(string filename, bool inclosure = true)
        {
        }
    }
}
