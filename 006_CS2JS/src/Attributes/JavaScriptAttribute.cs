using System;

namespace CS2JS.Attributes
{
    [GeneratorIgnore]
    /// <summary>
    /// Specifies JavaScript that replaces the body of a method.  Also can be
    /// used to provide a constructor when around a field initializer.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Constructor |
        AttributeTargets.Method)]
    public class JavaScriptAttribute : Attribute
    {
        /// <summary>
        /// The argument is not stored; the translator reads it from the attribute declaration, so
        /// nothing uses the parameter at run time.
        /// </summary>
        public JavaScriptAttribute(string jscode)
        {
        }
    }
}
