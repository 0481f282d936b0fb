/*
 * Holds the loader class and two attribute types in one static array, inside a [GeneratorIgnore]
 * class.
 */
using System;

using CS2JS.Attributes;

namespace CS2JS
{
    using Loader;

    [GeneratorIgnore]
    internal class CS2JSLoaderTypeSet
    {
        static readonly Type[] _types =
        {
            typeof(CoreLoader),
            typeof(JavaScriptAttribute),
            typeof(JavaScriptIncludeAttribute),
        };
    }
}
