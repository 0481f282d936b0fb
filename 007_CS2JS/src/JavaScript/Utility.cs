/*
 * Gives the code the JavaScript behaviours it relies on when it runs as .NET. These are member
 * reads and writes by name; string, URI and number parsing done the script's way; class-name edits
 * on elements; JSON; and creation of host objects. ReadObjectProperty and WriteObjectProperty
 * share one lookup order: expando object, JObject, declared property, declared field, and last a
 * per-object bag in Expandos for members the type does not declare. Writes convert values through
 * ToType. Objects only the page can make come from RTE.Host.Create, and JSON with type names goes
 * through JsonCommandSerializer.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using CS2JS.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CS2JS.JavaScript
{
    /// <summary>
    /// Each method's JavaScript attribute holds either inline function text or the name of a script
    /// file that supplies the body; the C# bodies do the same on .NET where the code calls them, the
    /// others throw.
    /// </summary>
    [GenerateByTemplate]
    public static class Utility
    {
        /// <summary>
        /// Splits into plain text and {NS.R.Key} references, in order.
        /// </summary>
        [JavaScript("Utility_SplitResourceText.js")]
        public static IEnumerable<string> SplitResourceText(string text)
        {
            // The capturing group keeps each reference in the split result, and the empty pieces
            // Regex.Split leaves at the edges are dropped. So "Hi {App.R.Name}!" gives "Hi ",
            // "{App.R.Name}", "!". A null text gives an empty sequence.
            return Regex.Split(text ?? "", @"(\{[A-Za-z][\w.\-]*\})").Where(w => w.Length > 0);
        }

        [JavaScript("function(o, n) { return o[n]; }")]
        public static object ReadObjectProperty(this object o, object key)
        {
            // The key is used by its ToString, so numbers work as names. A null key, or a null
            // object further down, throws NullReferenceException.
            var n = key.ToString();
            if (o is IExpando x) return x[n];
            // A JSON scalar comes back as its raw value (string, long, double, bool). Objects and
            // arrays come back as JToken.
            if (o is JObject j) return j[n] is JValue v ? v.Value : j[n];
            var t = o.GetType();
            // Indexers are skipped, and names match case-sensitively, across public and non-public
            // instance members.
            var p = t.GetProperties(Members).FirstOrDefault(m => m.Name == n && m.GetIndexParameters().Length == 0);
            if (p != null) return p.GetValue(o);
            var f = t.GetField(n, Members);
            if (f != null) return f.GetValue(o);
            // No match anywhere gives null. The bag is keyed by object reference and is dropped
            // when the object is collected.
            return Expandos.TryGetValue(o, out var bag) && bag.TryGetValue(n, out var b) ? b : null;
        }

        [JavaScript("function(o, n, v) { o[n] = v; }")]
        public static void WriteObjectProperty(this object o, object key, object value)
        {
            var n = key.ToString();
            if (o is IExpando x) { x[n] = value; return; }
            // A null value is stored as a JSON null. Any other value is serialized into a token.
            if (o is JObject j) { j[n] = value == null ? JValue.CreateNull() : JToken.FromObject(value); return; }
            var t = o.GetType();
            var p = t.GetProperties(Members).FirstOrDefault(m => m.Name == n && m.GetIndexParameters().Length == 0);
            // A base class's private setter is seen only from the class that declares it.
            if (p != null && !p.CanWrite) p = p.DeclaringType.GetProperty(n, Members) ?? p;
            var f = t.GetField(n, Members);
            // A property wins over a field of the same name. The value is converted first, so
            // writing "12" to an int property stores 12. A name with no member goes to the bag,
            // where ReadObjectProperty finds it later.
            if (p != null && p.CanWrite) p.SetValue(o, ToType(value, p.PropertyType));
            else if (f != null) f.SetValue(o, ToType(value, f.FieldType));
            else Expandos.GetOrCreateValue(o)[n] = value;
        }

        /// <summary>
        /// A script reads and writes every member of an object, protected and private ones too.
        /// </summary>
        private const System.Reflection.BindingFlags Members = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;

        /// <summary>
        /// Members a C# object does not declare are kept beside it, as JavaScript would add them.
        /// </summary>
        private static readonly ConditionalWeakTable<object, Dictionary<string, object>> Expandos = new ConditionalWeakTable<object, Dictionary<string, object>>();

        /// <summary>
        /// Converts as a JavaScript assignment would leave it usable: "12" to 12, "true" to true, a
        /// name or number to an enum.
        /// </summary>
        private static object ToType(object v, Type t)
        {
            // Unwraps Nullable<T>, so int? is handled as int.
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (v == null || t.IsInstanceOfType(v)) return v;
            // Accepts a member name or a numeric string, e.g. "Red" or "2". An unknown name throws
            // ArgumentException.
            if (t.IsEnum) return Enum.Parse(t, v.ToString());
            // Uses the invariant culture, so "1.5" becomes 1.5 whatever the locale. A value that
            // is not IConvertible is passed on unchanged.
            return v is IConvertible ? Convert.ChangeType(v, t, CultureInfo.InvariantCulture) : v;
        }

        [JavaScript("Utility_WriteObjectPropertiesFromJson.js")]
        public static void WriteObjectPropertiesFromJson(object o, string js)
        {
            // Only top-level properties are written, in document order. JSON integers arrive as
            // long and are narrowed by ToType, so {"Count":3} fills an int Count. Text that is not
            // a JSON object makes JObject.Parse throw.
            foreach (var p in JObject.Parse(js).Properties())
                WriteObjectProperty(o, p.Name, p.Value is JValue v ? v.Value : p.Value);
        }

        [JavaScript("Utility_Evaluate.js")]
        public static int Evaluate(string init, string expression)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(a) { try { var i = !!a ? a.indexOf(':') : -1; return i > 0 ? a.substring(0, i) : null; } catch(ex) { return null; } }")]
        public static string GetURIScheme(string uri)
        {
            var i = string.IsNullOrEmpty(uri) ? -1 : uri.IndexOf(':');
            return i > 0 ? uri.Substring(0, i) : null;
        }
        public static string GetURIRoot(string uri)
        {
            // For an absolute URI, keeps only scheme, host and port and drops path, query and
            // fragment. Relative or unparsable input comes back unchanged.
            return Uri.TryCreate(uri, UriKind.Absolute, out var u) ? u.GetLeftPart(UriPartial.Authority) : uri;
        }

        [JavaScript("function(a) { try { var i = !!a ? a.indexOf('?') : -1; return i > 0 ? a.substring(0, i) : a; } catch(ex) { return null; } }")]
        public static string GetURIWithNoQS(string uri)
        {
            // Cuts at the first '?'. "page?a=1" gives "page". A '?' at index 0 or no '?' at all
            // returns the input unchanged.
            var i = string.IsNullOrEmpty(uri) ? -1 : uri.IndexOf('?');
            return i > 0 ? uri.Substring(0, i) : uri;
        }

        public static string GetContainerURI(string uri)
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_GetQueryStringParameter.js")]
        public static string GetQueryStringParameter(string qs, string key)
        {
            // The leading '?' is trimmed. Each pair splits at its first '=' only. Names are
            // unescaped and compared case-sensitively, and the first match wins.
            foreach (var p in (qs ?? "").TrimStart('?').Split('&'))
            {
                var kv = p.Split('=', 2);
                if (Uri.UnescapeDataString(kv[0]) == key)
                    return kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : "";
            }
            return null;
        }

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

        /// <summary>
        /// Finds a type by the name the code stored, full or short, in the one assembly that holds
        /// them all.
        /// </summary>
        public static Type FindType(string name)
        {
            // Type.GetType is tried first. After that, the first type in this assembly whose full
            // name or short name matches is returned, so two types sharing a short name resolve to
            // whichever GetTypes lists first. Null, empty or unknown names give null.
            return string.IsNullOrEmpty(name) ? null : Type.GetType(name) ?? typeof(Utility).Assembly.GetTypes().FirstOrDefault(t => t.FullName == name || t.Name == name);
        }

        public static Browser.XMLHttpRequest CreateXMLHttpRequest()
        {
            // Host is read directly, so with no host set this throws NullReferenceException, not
            // the NotSupportedException of the RTE getters.
            return (Browser.XMLHttpRequest)RTE.Host.Create("XMLHttpRequest");
        }

        [JavaScript("function(uri) { return new WebSocket(uri); }")]
        public static Browser.WebSocket CreateWebSocket(string url) => (Browser.WebSocket)RTE.Host.Create("WebSocket", url);

        [JavaScript("function(uri, proto) { return new WebSocket(uri, proto); }")]
        public static Browser.WebSocket CreateWebSocket(string url, string protocol) => throw FailUnsupported();

        public static bool IsString(object a)
        {
            return a is string;
        }

        public static bool IsArray(object a)
        {
            // Walks base types, so a subclass of Array<T> counts. A .NET array, a List or null
            // gives false.
            for (var t = a?.GetType(); t != null; t = t.BaseType)
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Array<>)) return true;
            return false;
        }

        public static Array<string> SplitPath(this string path)
        {
            // Empty segments are kept: "/a/b/" gives "", "a", "b", "". A null path throws.
            return new Array<string>(path.Split('/'));
        }

        [JavaScript("Utility_SplitIdentifierList.js")]
        public static IEnumerable<string> SplitIdentifierList(this string argument)
        {
            // Splits on spaces, commas, semicolons, tabs and line breaks, dropping empty entries.
            // "a, b;;c" gives a, b, c, and null gives nothing.
            return (argument ?? "").Split(new[] { ' ', ',', ';', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        [JavaScript("function(s) { return !!s ? s.split(' ') : [] }")]
        public static Array<string> SplitIDList(string path)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(o, v) { return o == v; }")]
        public static bool MatchString(object o, string v)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(l, r) { return (l||\"\").localeCompare(r||\"\"); }")]
        public static int CompareStrings(string l, string r)
        {
            // Null counts as an empty string. Only the sign of the result is meaningful.
            return string.Compare(l ?? "", r ?? "", StringComparison.CurrentCulture);
        }

        [JavaScript("Utility_SplitLines.js")]
        public static Array<string> SplitLines(string beschr)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(s, start, len) { return s.substring(start, len); }")]
        public static string Substring(string s, int start, int len)
        {
            // Works like JavaScript substring: both indexes are clamped to 0 to length and swapped
            // if reversed, and the second one is an end index. ("abcdef", 4, 1) gives "bcd", and
            // ("abc", -2, 10) gives "abc". A null s throws.
            int a = Math.Clamp(start, 0, s.Length), b = Math.Clamp(len, 0, s.Length);
            return s.Substring(Math.Min(a, b), Math.Abs(b - a));
        }

        public static bool IsEmptyString(this string content)
        {
            return string.IsNullOrEmpty(content);
        }

        [JavaScript("function(s) { return encodeURIComponent(s); }")]
        public static string EncodeURIComponent(string argument)
        {
            return Uri.EscapeDataString(argument);
        }

        [JavaScript("Utility_LoadComponent.js")]
        public static void LoadComponent(string name, Action completionhandler)
        {
            // Every component is in the one assembly, so it is loaded already.
            completionhandler();
        }

        private static int _objectcode;

        [JavaScript("Utility_AllocateObjectCode.js")]
        public static int AllocateObjectCode()
        {
            // Counts up from 1 on a counter shared by all callers. Interlocked gives concurrent
            // callers distinct codes, and the count wraps to int.MinValue after int.MaxValue.
            return Interlocked.Increment(ref _objectcode);
        }

        public static bool IsManagedObject(object a)
        {
            // False for null, strings, decimal, DateTime, enums and primitive types such as int,
            // double, bool and char. True for everything else, e.g. arrays, Guid and class
            // instances.
            return !(a == null || a is string || a is decimal || a is DateTime || a is Enum || a.GetType().IsPrimitive);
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
            var s = "";
            // Starts at the node if it is an element, otherwise at its parent element, and
            // prepends one step per ancestor. A div with id main and classes a b inside body gives
            // "/html/body/div#main.a.b". A null node gives "".
            for (var e = node as HTML.Element ?? node?.parentElement; e != null; e = e.parentElement)
                s = "/" + e.tagName.ToLowerInvariant() + (string.IsNullOrEmpty(e.id) ? "" : "#" + e.id) + (e.getAttribute("class") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Aggregate("", (r, c) => r + "." + c) + s;
            return s;
        }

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
            // Reads only a leading number after whitespace, as parseFloat does. "  3.5px" gives
            // 3.5, "1e3x" gives 1000, and "abc" or null gives NaN.
            var m = Regex.Match(a ?? "", @"^\s*[+-]?(\d+\.?\d*|\.\d+)([eE][+-]?\d+)?");
            return m.Success ? double.Parse(m.Value, CultureInfo.InvariantCulture) : double.NaN;
        }

        [JavaScript("function(a) { return parseFloat(a); }")]
        public static decimal ConvertToDecimal(string a)
        {
            throw FailUnsupported();
        }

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
            // Converts with the invariant culture, then floors, so "2.7" gives 2, -2.5 gives -3,
            // and null gives 0.
            return (int)Math.Floor(Convert.ToDouble(a, CultureInfo.InvariantCulture));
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

        [JavaScript("function(a) { return !a ? '0.00' : a.toFixed(2); }")]
        public static string FormatAmount(double amount)
        {
            throw FailUnsupported();
        }

        public static Array<T> keys<T>(object e)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(a) { return !a; }")]
        public static bool IsNullOrFalse(object a)
        {
            // Follows JavaScript falsiness: null, false, "", zero, NaN and an enum with value zero
            // are all false. Any other object, including the string "0", counts as true.
            switch (a)
            {
                case null: return true;
                case bool b: return !b;
                case string s: return s.Length == 0;
                case double d: return d == 0 || double.IsNaN(d);
                case float f: return f == 0 || float.IsNaN(f);
                case Enum _: return Convert.ToInt64(a) == 0;
                case IConvertible c when a.GetType().IsPrimitive || a is decimal: return c.ToDecimal(null) == 0;
                default: return false;
            }
        }

        [JavaScript("function(s) { return parseInt(s); }")]
        public static int ParseInt(string text)
        {
            // Reads an optional sign and the leading digits after whitespace. "42px" gives 42. No
            // digits, or a value outside the int range, gives 0.
            var m = Regex.Match(text ?? "", @"^\s*[+-]?\d+");
            return m.Success && int.TryParse(m.Value, out var i) ? i : 0;
        }

        [JavaScript("function(a, d) { return a.toFixed(d); }")]
        public static int ToFixed(object argument, int digits)
        {
            throw FailUnsupported();
        }

        public static bool HasClassName(HTML.Element e, string name)
        {
            // Tokens are split on spaces and compared case-sensitively. A missing class attribute
            // counts as no classes.
            return (e.getAttribute("class") ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries).Contains(name);
        }

        public static void RemoveClassName(HTML.Element e, string name)
        {
            // Removes every copy of the name and rewrites the rest joined by single spaces. If the
            // name is absent, the attribute is left untouched.
            if (HasClassName(e, name))
                e.setAttribute("class", string.Join(" ", e.getAttribute("class").Split(' ', StringSplitOptions.RemoveEmptyEntries).Where(c => c != name)));
        }

        public static void SetClassName(HTML.Element e, string name)
        {
            if (!HasClassName(e, name))
                e.setAttribute("class", ((e.getAttribute("class") ?? "") + " " + name).Trim());
        }

        [JavaScript("function(s) { return new Date(s); }")]
        public static Date ParseDateTime(string text)
        {
            // Parses with the current culture. On failure d stays default(DateTime), so the date
            // reads as year 1. A UTC result is converted to local time because the Date getters
            // read local time.
            DateTime.TryParse(text, out var d);
            return new ParsedDate { local = d.Kind == DateTimeKind.Utc ? d.ToLocalTime() : d };
        }

        private sealed class ParsedDate : Date
        {
            public override int valueOf() => throw new NotSupportedException();
        }

        [JavaScript("Utility_GetCurrentDateS.js")]
        public static string GetCurrentDateS()
        {
            throw FailUnsupported();
        }

        [JavaScript(@"function(e) { if(!window['__uniqueseed']) { __uniqueseed = 0; }; return ++__uniqueseed; }")]
        public static int GetNextID() // no name collision, GetUniqueID would access window['']
        {
            throw FailUnsupported();
        }

        [JavaScript("Utility_ToJSON.js")]
        public static string ToJSON(object o)
        {
            // Uses Json.NET's default settings without type names. If serializing throws, the
            // object's string form is returned instead.
            try { return JsonConvert.SerializeObject(o); } catch (Exception) { return "" + o; }
        }

        [JavaScript("Utility_SerializeJSON.js")]
        public static string SerializeJSON(object o)
        {
            // Unlike ToJSON, this writes type names, so DeserializeJSON can rebuild the same
            // classes.
            return DotNet.JsonCommandSerializer.Serialize(o);
        }

        [JavaScript("Utility_DeserializeJSON.js")]
        public static object DeserializeJSON(string value)
        {
            return value == null ? null : DotNet.JsonCommandSerializer.Deserialize(value);
        }

        [JavaScript("Utility_InstallLogHook.js")]
        public static void InstallLogHook(object d, string m)
        {
            throw FailUnsupported();
        }

        [JavaScript("function(cb) { return new ResizeObserver($DJ(cb)); }")]
        public static CS2JS.JavaScript.HTML.ResizeObserver CreateResizeObserver(CS2JS.JavaScript.HTML.ResizeObserverCallback callback)
        {
            // Like CreateXMLHttpRequest, this needs RTE.Host to be set.
            return (HTML.ResizeObserver)RTE.Host.Create("ResizeObserver", callback);
        }

        [GeneratorIgnore]
        private static Exception FailUnsupported()
        {
            // The message names the Utility class, not the method that failed. Callers throw what
            // this returns.
            return new NotSupportedException("E2101-07: " + typeof(Utility).FullName);
        }

    }
}
