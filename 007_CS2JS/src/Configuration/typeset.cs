/*
 * Groups types into two private static arrays, with comments marking each group. The first array
 * holds .NET-side helpers, collections, exceptions, Regex and DateTime. The second holds the
 * JavaScript-facing interfaces for arrays, dates, DOM elements, Promise, SVG, ResizeObserver and
 * WebSocket, along with two attribute types. Generic entries are written either open, as in
 * ObservableCollection<> and Array<>, or closed over Object, as in List<Object> and
 * Dictionary<Object, Object>. The arrays are only initialised here; the classes expose no members
 * that return them.
 */
using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using CS2JS.JavaScript.SVG;
using System;
using System.Collections.Generic;

namespace CS2JS.Configuration
{
    /// <summary>
    /// Internal class with no attribute, unlike the public JavaScript set below, which is marked
    /// GeneratorIgnoreAttribute.
    /// </summary>
    class CS2JSDotNetTypeSet
    {
        /// <summary>
        /// The standard collections are listed in a form closed over Object, while
        /// ObservableCollection&lt;&gt; is listed as an open generic definition.
        /// </summary>
        static readonly Type[] _types = new[]
        { 
            // support
            typeof(JsonCommandSerializer),
            typeof(EnumerationFactory),
            typeof(EnumerableExtensions),
            // observer
            typeof(ObservableObject),
            typeof(ObservableCollection<>),
            // util
            typeof(List<Object>),
            typeof(Dictionary<Object, Object>),
            typeof(Stack<Object>),
            typeof(Lazy<Object>),
            // exceptions
            typeof(Exception),
            typeof(NotImplementedException),
            typeof(ArgumentException),
            // regex
            typeof(System.Text.RegularExpressions.Regex),
            // datetime
            typeof(DateTime),
        };
    }

    [GeneratorIgnoreAttribute]
    public class CS2JSJavaScriptTypeSet
    {
        /// <summary>
        /// Lists the attribute types themselves next to the browser interfaces. Promise and
        /// SVGElement are written with their full namespaces.
        /// </summary>
        static readonly Type[] _types = new[]
        {
            // JS types
            typeof(RTE),
            typeof(Utility),
            // JS array
            typeof(Array<>),
            // JS Date
            typeof(Date),
            // CS2JS attributes
            typeof(GeneratorIgnoreAttribute),
            typeof(NotifyPropertyAttribute),
            // HTML/SVG
            typeof(HTMLElement),
            typeof(HTMLInputElement),
            typeof(HTMLSelectElement),
            typeof(HTMLOptionElement),
            typeof(HTMLIFrameElement),
            typeof(HTMLCanvasElement),
            typeof(HTMLTemplateElement),
            typeof(HTMLTextAreaElement),
            // Promise
            typeof(CS2JS.JavaScript.Browser.Promise),
            // SVG Graphics Builder
            typeof(SVGBuilder),
            typeof(CS2JS.JavaScript.HTML.SVGElement),
            // Observer
            typeof(ResizeObserver),
            // WebSocket
            typeof(WebSocket)
        };
    }
}
