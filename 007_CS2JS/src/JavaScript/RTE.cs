using System;
using CS2JS.Attributes;

namespace CS2JS.JavaScript
{
    /// <summary>
    /// Excluded from generation: these members name the browser's own globals, so they exist only
    /// for type checking.
    /// </summary>
    [GeneratorIgnore]
    public static class RTE
    {

        public static Console console
        {
            get => throw FailUnsupported();
        }

        public static HTML.Document document
        {
            get => throw FailUnsupported();
        }

        public static HTML.Window window
        {
            get => throw FailUnsupported();
        }

        public static Browser.Storage sessionStorage
        {
            get => throw FailUnsupported();
        }

        public static Browser.Navigator navigator
        {
            get => throw FailUnsupported();
        }

        public static JSON JSON
        {
            get => throw FailUnsupported();
        }

        /// <summary>
        /// Throws itself, so the throw expressions in the getters are never reached.
        /// </summary>
        private static Exception FailUnsupported()
        {
            throw new NotSupportedException("E2101-04: RTE is not a C# component.");
        }

    }
}
