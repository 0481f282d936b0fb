using System.Collections.Generic;
using System;
using CS2JS.Attributes;

namespace CS2JS.JavaScript
{
    /// <summary>
    /// Each method's JavaScript attribute holds either inline function text or the name of a script
    /// file that supplies the body; the C# bodies only throw.
    /// </summary>
    [GenerateByTemplate]
    public static class Utility
    {
        [JavaScript("Utility_SplitResourceText.js")]
        public static extern IEnumerable<string> SplitResourceText(string text);

        [JavaScript("function(o, n) { return o[n]; }")]
        public static object ReadObjectProperty(this object o, object key)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(o, n, v) { o[n] = v; }")]
        public static void WriteObjectProperty(this object o, object key, object value)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_WriteObjectPropertiesFromJson.js")]
        public static void WriteObjectPropertiesFromJson(object o, string js)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_Evaluate.js")]
        public static int Evaluate(string init, string expression)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Returns null when the string is empty, has no colon, or starts with one, since only a
        /// colon at index above zero counts.
        /// </summary>
        [JavaScript("function(a) { try { var i = !!a ? a.indexOf(':') : -1; return i > 0 ? a.substring(0, i) : null; } catch(ex) { return null; } }")]
        public static string GetURIScheme(string uri)
        {
            throw FailUnsupported();
        }
        public static string GetURIRoot(string uri)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// A question mark at index zero leaves the string unchanged; an exception returns null.
        /// </summary>
        [JavaScript("function(a) { try { var i = !!a ? a.indexOf('?') : -1; return i > 0 ? a.substring(0, i) : a; } catch(ex) { return null; } }")]
        public static string GetURIWithNoQS(string uri)
        {
            throw FailUnsupported();
        }

        public static string GetContainerURI(string uri)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_GetQueryStringParameter.js")]
        public static string GetQueryStringParameter(string qs, string key)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Splits at the first hash only, so later hashes stay inside the fragment; no hash yields
        /// null.
        /// </summary>
        [JavaScript(@"function(uri) {
            var parts = uri.split('#', 2);
            return parts.length > 1 ? parts[1] : null;
        }")]
        public static string GetURIFragment(string uri)
        {
            throw FailUnsupported();
        }

        [JavaScript(@"function(uri) {
            var parts = uri.split('#', 2);
            return parts[0];
        }")]
        public static string RemoveURIFragment(string uri)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(uri) { return new URL(uri); }")]
        public static HTML.URL ParseURL(string uri)
        {
            throw FailUnsupported();
        }

        public static Browser.XMLHttpRequest CreateXMLHttpRequest()
        {
            throw FailUnsupported();
        }

        [JavaScript("function(uri) { return new WebSocket(uri); }")]
        public static Browser.WebSocket CreateWebSocket(string url) => throw FailUnsupported();

        [JavaScript("function(uri, proto) { return new WebSocket(uri, proto); }")]
        public static Browser.WebSocket CreateWebSocket(string url, string protocol) => throw FailUnsupported();

        public static bool IsString(object a)
        {
            throw FailUnsupported();
        }

        public static bool IsArray(object a)
        {
            throw FailUnsupported();
        }

        public static Array<string> SplitPath(this string path)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_SplitIdentifierList.js")]
        public static IEnumerable<string> SplitIdentifierList(this string argument)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Empty or null input gives an empty array; repeated spaces produce empty entries.
        /// </summary>
        [JavaScript("function(s) { return !!s ? s.split(' ') : [] }")]
        public static Array<string> SplitIDList(string path)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Loose equality, so a number and its digit string compare equal.
        /// </summary>
        [JavaScript("function(o, v) { return o == v; }")]
        public static bool MatchString(object o, string v)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Null or undefined on either side is compared as an empty string, so this never fails on
        /// missing values.
        /// </summary>
        [JavaScript("function(l, r) { return (l||\"\").localeCompare(r||\"\"); }")]
        public static int CompareStrings(string l, string r)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_SplitLines.js")]
        public static Array<string> SplitLines(string beschr)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// JavaScript substring takes an end index, not a length: with start 2 and len 5 the result
        /// is characters 2 to 4.
        /// </summary>
        [JavaScript("function(s, start, len) { return s.substring(start, len); }")]
        public static string Substring(string s, int start, int len)
        {
            throw FailUnsupported();
        }

        public static bool IsEmptyString(this string content)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(s) { return encodeURIComponent(s); }")]
        public static string EncodeURIComponent(string argument)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_LoadComponent.js")]
        public static void LoadComponent(string name, Action completionhandler)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_AllocateObjectCode.js")]
        public static int AllocateObjectCode()
        {
            throw FailUnsupported();
        }

        public static bool IsManagedObject(object a)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(e) { if(!e) { throw 'E2594-17: CS2JS utility assertion error.'; } }")]
        public static void Assert(bool expression)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(e) { if(!!window.external) { return window.external; } else { return null; } }")]
        public static object GetExternal()
        {
            throw FailUnsupported();
        }

        public static string GetDOMPath(this HTML.Node node)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Falls back to pageXOffset, then to 0, when scrollX is not defined.
        /// </summary>
        [JavaScript("function() { return window.scrollX || window.pageXOffset || 0 }")]
        public static double GetDOMScrollX()
        {
            throw FailUnsupported();
        }

        [JavaScript("function() { return window.pageYOffset; }")]
        public static double GetDOMScrollY()
        {
            throw FailUnsupported();
        }

        [JavaScript("function(a) { return parseFloat(a); }")]
        public static double ConvertToDouble(this string a)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// parseFloat yields a JavaScript number, so the decimal type carries no extra precision at
        /// run time.
        /// </summary>
        [JavaScript("function(a) { return parseFloat(a); }")]
        public static decimal ConvertToDecimal(string a)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// parseInt without a radix; text that does not start with a number yields NaN.
        /// </summary>
        [JavaScript("function(a) { return parseInt(a); }")]
        public static int ConvertToInt(string a)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(a) { return isNaN(a); }")]
        public static bool IsNaN(int a)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(a) { return isNaN(a); }")]
        public static bool IsNaN(decimal a)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(a) { return Math.floor(a); }")]
        public static int FloorInt(object a)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_ConvertToBoolean.js")]
        public static bool ConvertToBoolean(string a)
        {
            throw FailUnsupported();
        }

        [JavaScript(@"function(a) { }")]
        public static bool ConvertToBase64(string a)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Any falsy amount, including 0 and NaN, gives '0.00'; otherwise two decimals, for example
        /// 3.456 gives '3.46'.
        /// </summary>
        [JavaScript("function(a) { return !a ? '0.00' : a.toFixed(2); }")]
        public static string FormatAmount(double amount)
        {
            throw FailUnsupported();
        }

        public static Array<T> keys<T>(object e)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// True for null, undefined, false, 0, NaN and an empty string.
        /// </summary>
        [JavaScript("function(a) { return !a; }")]
        public static bool IsNullOrFalse(object a)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(s) { return parseInt(s); }")]
        public static int ParseInt(string text)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// toFixed returns a string in JavaScript even though the C# signature says int.
        /// </summary>
        [JavaScript("function(a, d) { return a.toFixed(d); }")]
        public static int ToFixed(object argument, int digits)
        {
            throw FailUnsupported();
        }

        public static bool HasClassName(HTML.Element e, string name)
        {
            throw FailUnsupported();
        }

        public static void RemoveClassName(HTML.Element e, string name)
        {
            throw FailUnsupported();
        }

        public static void SetClassName(HTML.Element e, string name)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(s) { return new Date(s); }")]
        public static Date ParseDateTime(string text)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_GetCurrentDateS.js")]
        public static string GetCurrentDateS()
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Counter lives on window, so ids stay unique across all code on the page; the first call
        /// returns 1.
        /// </summary>
        [JavaScript(@"function(e) { if(!window['__uniqueseed']) { __uniqueseed = 0; }; return ++__uniqueseed; }")]
        public static int GetNextID() // no name collision, GetUniqueID would access window['']
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_ToJSON.js")]
        public static string ToJSON(object o)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_SerializeJSON.js")]
        public static string SerializeJSON(object o)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_DeserializeJSON.js")]
        public static object DeserializeJSON(string value)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_InstallLogHook.js")]
        public static void InstallLogHook(object d, string m)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// The callback is passed through $DJ before the browser gets it.
        /// </summary>
        [JavaScript("function(cb) { return new ResizeObserver($DJ(cb)); }")]
        public static CS2JS.JavaScript.HTML.ResizeObserver CreateResizeObserver(CS2JS.JavaScript.HTML.ResizeObserverCallback callback)
        {
            throw FailUnsupported();
        }

        /// <summary>
        /// Returns rather than throws, so callers write throw FailUnsupported().
        /// </summary>
        [GeneratorIgnore]
        private static Exception FailUnsupported()
        {
            return new NotSupportedException("E2101-07: " + typeof(Utility).FullName);
        }

    }
}
