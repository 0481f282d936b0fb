// Stands in for the C#-to-JavaScript translator's runtime binding: one wrapper per page object
// (node, window, event, request, socket, storage, ...) that implements the CS2JS.JavaScript
// interfaces over the real browser through [JSImport]. The same object always gets the same
// wrapper, so == holds; expando properties live on the page object itself.
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.JavaScript;
using CS2JS.JavaScript;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.CSS;
using CS2JS.JavaScript.HTML;
using Console = CS2JS.JavaScript.Console;
using Range = CS2JS.JavaScript.HTML.Range;

sealed partial class Js : IExpando, Console, JSON, Window, Document, HTMLInputElement, HTMLFileInputElement,
    HTMLSelectElement, HTMLOptionElement, HTMLTextAreaElement, HTMLTemplateElement, HTMLIFrameElement,
    HTMLCanvasElement, SVGElement, Text, DocumentFragment, NamedNodeMap, CSSStyleDeclaration, DOMRect,
    Location, URL, History, Storage, Navigator, Clipboard, ClipboardItem, Selection, Range, FileList, File,
    DataTransfer, DataTransferItem, DataTransferItemList, XMLHttpRequest, WebSocket, MouseEvent,
    KeyboardEvent, DragEvent, ClipboardEvent, MessageEvent, PopStateEvent, CloseEvent, PointerEvent,
    UnloadEvent, ResizeObserver, ResizeObserverEntry, ResizeObserverSize, SVGMatrix, SVGPoint,
    CanvasRenderingContext2D, DORSANIA.Libraries.IQRCode, DORSANIA.Libraries.ICodeMirrorEditor,
    DORSANIA.Libraries.ICodeMirror
{
    [JSImport("get", "browser")] [return: JSMarshalAs<JSType.Any>] private static partial object Get(JSObject o, string n);
    [JSImport("set", "browser")] private static partial void Set(JSObject o, string n, [JSMarshalAs<JSType.Any>] object v);
    [JSImport("call", "browser")] [return: JSMarshalAs<JSType.Any>] private static partial object Call(JSObject o, string n, [JSMarshalAs<JSType.Array<JSType.Any>>] object[] a);
    [JSImport("create", "browser")] private static partial JSObject Create(string n, [JSMarshalAs<JSType.Array<JSType.Any>>] object[] a);
    [JSImport("list", "browser")] [return: JSMarshalAs<JSType.Array<JSType.Any>>] private static partial object[] List(JSObject o, string n);
    [JSImport("listen", "browser")] private static partial void Listen(JSObject o, string n, string k, [JSMarshalAs<JSType.Function<JSType.Object>>] Action<JSObject> cb);
    [JSImport("unlisten", "browser")] private static partial void Unlisten(JSObject o, string n, string k);
    [JSImport("func", "browser")] private static partial JSObject Func([JSMarshalAs<JSType.Function<JSType.Object>>] Action<JSObject> cb);
    [JSImport("hookConsole", "browser")] public static partial void HookConsole([JSMarshalAs<JSType.Function<JSType.String, JSType.Number>>] Action<string, int> cb);
    [JSImport("globalThis.setTimeout")] private static partial int SetTimeout([JSMarshalAs<JSType.Function>] Action cb, double ms);
    [JSImport("globalThis.clearTimeout")] private static partial void ClearTimeout(int id);
    [JSImport("globalThis.requestAnimationFrame")] private static partial int RequestAnimationFrame([JSMarshalAs<JSType.Function<JSType.Number>>] Action<double> cb);

    static readonly ConditionalWeakTable<JSObject, Js> Wrappers = new ConditionalWeakTable<JSObject, Js>();

    readonly JSObject O;
    readonly WeakReference Live; // cleared by the collection that finds O unreachable
    Js(JSObject o) { O = o; Live = new WeakReference(o); }

    /// <summary>
    /// The wrapper of a page object. A proxy found unreachable is disposed by its finalizer, which runs
    /// later; until then the runtime hands the same proxy out again. Such a proxy is disposed at once and
    /// its page object wrapped under a new one, so the client never holds a proxy about to be disposed.
    /// </summary>
    public static Js Wrap(JSObject o)
    {
        var w = o == null ? null : Wrappers.GetValue(o, k => new Js(k));
        if (w == null || w.Live.IsAlive) return w;
        var a = Create("Array", new object[] { o }); // holds the page object while its proxy goes
        o.Dispose();
        return Wrap(a.GetPropertyAsJSObject("0"));
    }
    public static Js New(string name, object[] args) => Wrap(Create(name, args.Select(ToJs).ToArray()));

    static object FromJs(object v) => v is JSObject o ? Wrap(o) : v;
    static object ToJs(object v) => v switch { Js w => w.O, FormData f => ToFormData(f), Delegate d => Callback(d), _ => v };
    static string Str(object v) => v == null || v is string ? (string)v : Convert.ToString(v, CultureInfo.InvariantCulture);

    /// <summary>The browser's FormData with the fields appended in order.</summary>
    static JSObject ToFormData(FormData f)
    {
        var fd = Create("FormData", new object[0]);
        foreach (var e in f.Entries) Call(fd, "append", e.Where(x => x != null).Select(ToJs).ToArray());
        return fd;
    }

    /// <summary>A page function calling d with its arguments as d's parameter types; arrays become typed arrays.</summary>
    static JSObject Callback(Delegate d) => Func(a => d.DynamicInvoke(d.Method.GetParameters().Select((p, i) => Arg(a, i, p.ParameterType)).ToArray()));
    static object Arg(JSObject a, int i, Type t)
    {
        if (!t.IsArray) return FromJs(Get(a, i.ToString()));
        var v = List(a, i.ToString()).Select(FromJs).ToArray();
        var r = System.Array.CreateInstance(t.GetElementType(), v.Length);
        System.Array.Copy(v, r, v.Length);
        return r;
    }

    /// <summary>Runs a handler the page calls; an exception goes to the console with its .NET stack, then on to the page.</summary>
    static void Report(Action a)
    {
        try { a(); } catch (Exception x) { System.Console.Error.WriteLine(x); throw; }
    }

    object G(string n) => O.GetTypeOfProperty(n) == "function" ? Wrap(O.GetPropertyAsJSObject(n)) : FromJs(Get(O, n)); // a function as a page object: Any marshals none
    string S(string n) => Str(Get(O, n));
    double D(string n) => Get(O, n) is double d ? d : double.NaN;
    int I(string n) => Get(O, n) is double d && !double.IsNaN(d) ? (int)d : 0;
    bool B(string n) => Get(O, n) is bool b && b;
    Js J(string n) => Get(O, n) is JSObject o ? Wrap(o) : null;
    void P(string n, object v) => Set(O, n, ToJs(v));
    object C(string n, params object[] a) => FromJs(Call(O, n, a.Select(ToJs).ToArray()));
    T[] A<T>(string n) => List(O, n).Select(FromJs).Cast<T>().ToArray();

    public object this[string n] { get => G(n); set => P(n, value); }
    public override string ToString() => Str(Call(O, "toString", new object[0]));

    // EventTarget: listeners are kept on the page object under the handler's target and method, so a
    // listener is removable with an equal delegate whichever wrapper is at hand.
    static string Key(Delegate d) => (d.Target == null ? 0 : RuntimeHelpers.GetHashCode(d.Target)) + ":" + d.Method.MethodHandle.Value;
    public void addEventListener(string n, Action a) => Listen(O, n, Key(a), e => Report(a));
    public void addEventListener<T>(string n, Action<T> a) where T : Event => Listen(O, n, Key(a), e => Report(() => a((T)(object)Wrap(e))));
    public void removeEventListener(string n, Action a) => Unlisten(O, n, Key(a));
    public void removeEventListener<T>(string n, Action<T> a) where T : Event => Unlisten(O, n, Key(a));

    // Node
    public Array<Node> childNodes => new Array<Node>(A<Node>("childNodes"));
    public Node firstChild => J("firstChild");
    public Node lastChild => J("lastChild");
    public Node nextSibling => J("nextSibling");
    public Node previousSibling => J("previousSibling");
    public string innerText { get => S("innerText"); set => P("innerText", value); }
    public string nodeName => S("nodeName");
    public NodeType nodeType => (NodeType)I("nodeType");
    public string nodeValue => S("nodeValue");
    public Document ownerDocument => J("ownerDocument");
    public Element parentElement => J("parentElement");
    public string textContent { get => S("textContent"); set => P("textContent", value); }
    public Node cloneNode(bool deep) => (Node)C("cloneNode", deep);
    public Node appendChild(Node c) => (Node)C("appendChild", c);
    public Node insertBefore(Node n, Node r) => (Node)C("insertBefore", n, r);
    public Node removeChild(Node c) => (Node)C("removeChild", c);
    public Node replaceChild(Node n, Node o) => (Node)C("replaceChild", n, o);
    public bool contains(Node e) => (bool)C("contains", e);

    // Element, HTMLElement and the HTML elements
    public NamedNodeMap attributes => J("attributes");
    public string id => S("id");
    public string tagName => S("tagName");
    public string innerHTML { get => S("innerHTML"); set => P("innerHTML", value); }
    public string outerHTML => S("outerHTML");
    public string contentEditable { get => S("contentEditable"); set => P("contentEditable", value); }
    public double offsetLeft => D("offsetLeft");
    public double offsetTop => D("offsetTop");
    public double offsetWidth => D("offsetWidth");
    public double offsetHeight => D("offsetHeight");
    public double clientLeft => D("clientLeft");
    public double clientTop => D("clientTop");
    public double clientWidth => D("clientWidth");
    public double clientHeight => D("clientHeight");
    public double scrollLeft => D("scrollLeft");
    public double scrollTop => D("scrollTop");
    public double scrollWidth => D("scrollWidth");
    public double scrollHeight => D("scrollHeight");
    public string getAttribute(string n) => (string)C("getAttribute", n);
    public DOMRect getBoundingClientRect() => (DOMRect)C("getBoundingClientRect");
    public bool hasAttribute(string n) => (bool)C("hasAttribute", n);
    public void setAttribute(string n, string v) => C("setAttribute", n, v);
    public void removeAttribute(string n) => C("removeAttribute", n);
    public void scroll(double x, double y) => C("scroll", x, y);
    public void scroll(object options) => C("scroll", options);
    public void scrollIntoView(bool top) => C("scrollIntoView", top);
    public void setPointerCapture(int id) => C("setPointerCapture", id);
    public void releasePointerCapture(int id) => C("releasePointerCapture", id);
    public CSSStyleDeclaration style => J("style");
    public void focus() => C("focus");
    public void click() => C("click");
    public Window contentWindow => J("contentWindow");
    public string type { get => S("type"); set => P("type", value); }
    public string value { get => S("value"); set => P("value", value); }
    public bool @checked { get => B("checked"); set => P("checked", value); }
    public bool disabled { get => B("disabled"); set => P("disabled", value); }
    public void setSelectionRange(int start, int limit) => C("setSelectionRange", start, limit);
    public void select() => C("select");
    public FileList files => J("files");
    public int selectedIndex { get => I("selectedIndex"); set => P("selectedIndex", value); }
    HTMLOptionElement HTMLSelectElement.item(int i) => (HTMLOptionElement)C("item", i);
    public DocumentFragment content => J("content");
    public RenderingContext getContext(string t) => (RenderingContext)C("getContext", t);
    public SVGPoint createSVGPoint() => (SVGPoint)C("createSVGPoint");
    public SVGMatrix getScreenCTM() => (SVGMatrix)C("getScreenCTM");
    public SVGMatrix inverse() => (SVGMatrix)C("inverse");
    public SVGPoint matrixTransform(SVGMatrix m) => (SVGPoint)C("matrixTransform", m);
    Node NamedNodeMap.item(int i) => (Node)C("item", i);

    // Document
    public HTMLElement activeElement => J("activeElement");
    public HTMLElement body => J("body");
    public HTMLElement documentElement => J("documentElement");
    public Element head => J("head");
    public string readyState => S("readyState");
    public string referrer => S("referrer");
    public string title { get => S("title"); set => P("title", value); }
    public string URL => S("URL");
    public Element getElementById(string id) => (Element)C("getElementById", id);
    public Selection getSelection() => (Selection)C("getSelection");
    public Text createTextNode(string d) => (Text)C("createTextNode", d);
    public Element createElement(string t) => (Element)C("createElement", t);
    public Element createElementNS(string ns, string t) => (Element)C("createElementNS", ns, t);
    public Element elementFromPoint(double x, double y) => (Element)C("elementFromPoint", x, y);
    public DocumentFragment createDocumentFragment() => (DocumentFragment)C("createDocumentFragment");
    public Range createRange() => (Range)C("createRange");
    public bool execCommand(string c, bool ui, object v) => (bool)C("execCommand", c, ui, v);
    public void write(string t) => C("write", t);

    // Window
    public Document document => J("document");
    public History history => J("history");
    public Location location => J("location");
    public Storage localStorage => J("localStorage");
    public Storage sessionStorage => J("sessionStorage");
    public int innerWidth => I("innerWidth");
    public int innerHeight => I("innerHeight");
    public double scrollX => D("scrollX");
    public double scrollY => D("scrollY");
    public void alert(string m) => C("alert", m);
    public bool confirm(string m) => (bool)C("confirm", m);
    public int setTimeout(Action a, double ms) => SetTimeout(() => Report(a), ms);
    public void clearTimeout(int id) => ClearTimeout(id);
    public void scrollTo(double x, double y) => C("scrollTo", x, y);
    public CSSStyleDeclaration getComputedStyle(Element e, string pseudo) => (CSSStyleDeclaration)C("getComputedStyle", e, pseudo);
    public Window open(string url, string name, string options) => (Window)C("open", url, name, options);
    public void print() => C("print");
    public void requestAnimationFrame(Action<double> cb) => RequestAnimationFrame(t => Report(() => cb(t)));

    // Console, JSON
    public void log(string m) => C("log", m);
    public void warn(string m) => C("warn", m);
    public void info(string m) => C("info", m);
    public object parse(string t) => C("parse", t);
    public string stringify(object a, object replacer, object space) => Str(C("stringify", a, replacer, space));

    // CSSStyleDeclaration, DOMRect
    public int length => I("length");
    public string height { get => S("height"); set => P("height", value); }
    public string width { get => S("width"); set => P("width", value); }
    public string cssText => S("cssText");
    public string fontSize { get => S("fontSize"); set => P("fontSize", value); }
    public string minWidth { get => S("minWidth"); set => P("minWidth", value); }
    public string position { get => S("position"); set => P("position", value); }
    public string left { get => S("left"); set => P("left", value); }
    public string top { get => S("top"); set => P("top", value); }
    string CSSStyleDeclaration.item(int i) => Str(C("item", i));
    public string getPropertyValue(string n) => Str(C("getPropertyValue", n));
    public void setProperty(string n, string v) => C("setProperty", n, v);
    public void removeProperty(string n) => C("removeProperty", n);
    public double x { get => D("x"); set => P("x", value); }
    public double y { get => D("y"); set => P("y", value); }
    public double right => D("right");
    public double bottom => D("bottom");
    double DOMRect.width => D("width");
    double DOMRect.height => D("height");
    double DOMRect.left => D("left");
    double DOMRect.top => D("top");

    // Location, URL, History, Storage
    public string hash { get => S("hash"); set => P("hash", value); }
    public string host { get => S("host"); set => P("host", value); }
    public string href { get => S("href"); set => P("href", value); }
    public string search { get => S("search"); set => P("search", value); }
    public string pathname { get => S("pathname"); set => P("pathname", value); }
    public string protocol { get => S("protocol"); set => P("protocol", value); }
    public string hostname => S("hostname");
    public void reload(bool force) => C("reload");
    public void back() => C("back");
    public void go(int relpos) => C("go", relpos);
    public void pushState(object state, string title, string url) => C("pushState", state, title, url);
    string Storage.key(int i) => Str(C("key", i));
    public string getItem(string k) => Str(C("getItem", k));
    public void setItem(string k, string v) => C("setItem", k, v);
    public void removeItem(string k) => C("removeItem", k);
    public void clear() => C("clear");

    // Navigator, Clipboard
    public Clipboard clipboard => J("clipboard");
    public string language => S("language");
    public string userAgent => S("userAgent");
    /// <summary>
    /// This stub starts the page's writeText but returns null, where the browser's
    /// clipboard.writeText returns a Promise.
    /// </summary>
    public Promise writeText(string t) { C("writeText", t); return null; }
    /// <summary>
    /// This stub starts the page's read but returns null, where the browser's clipboard.read
    /// returns a Promise of the clipboard items.
    /// </summary>
    public Promise read() { C("read"); return null; }
    public Array<string> types => new Array<string>(A<string>("types"));
    /// <summary>
    /// This stub always throws NotSupportedException, where the browser's ClipboardItem.getType
    /// returns a Promise of the item's data.
    /// </summary>
    public Promise getType() => throw new NotSupportedException();

    // Selection, Range
    public Node anchorNode => J("anchorNode");
    public int anchorOffset => I("anchorOffset");
    public Node focusNode => J("focusNode");
    public int rangeCount => I("rangeCount");
    public void removeAllRanges() => C("removeAllRanges");
    public void addRange(Range r) => C("addRange", r);
    public Range getRangeAt(int i) => (Range)C("getRangeAt", i);
    public void collapseToEnd() => C("collapseToEnd");
    public void selectNodeContents(Node n) => C("selectNodeContents", n);
    public void collapse(bool tostart) => C("collapse", tostart);
    public void insertNode(Node n) => C("insertNode", n);

    // Files and transfers
    File FileList.this[int i] => (File)C("item", i);
    public string name => S("name");
    public long size => (long)D("size");
    public string kind => S("kind");
    public string dropEffect => S("dropEffect");
    public string effectAllowed => S("effectAllowed");
    public DataTransferItemList items => J("items");
    public string getData(string format) => Str(C("getData", format));
    DataTransferItem DataTransferItemList.this[int i] => (DataTransferItem)G(i.ToString());
    public void remove(int i) => C("remove", i);

    // XMLHttpRequest, WebSocket
    XMLHttpReadyState XMLHttpRequest.readyState => (XMLHttpReadyState)I("readyState");
    public string responseType => S("responseType");
    public string responseText => S("responseText");
    public Document responseXML => J("responseXML");
    public int status => I("status");
    public string statusText => S("statusText");
    public bool withCredentials { get => B("withCredentials"); set => P("withCredentials", value); }
    public void setRequestHeader(string n, string v) => C("setRequestHeader", n, v);
    public string getResponseHeader(string n) => Str(C("getResponseHeader", n));
    public void open(string method, string uri, bool async) => C("open", method, uri, async);
    public void send(object body) => C("send", body);
    int WebSocket.readyState => I("readyState");
    public string url => S("url");
    public void close(int code, string reason) => C("close", new object[] { code, reason }.Where(a => a != null).ToArray());

    // Events
    public EventTarget target => J("target");
    public void preventDefault() => C("preventDefault");
    public void stopPropagation() => C("stopPropagation");
    public bool altKey => B("altKey");
    public bool ctrlKey => B("ctrlKey");
    public bool metaKey => B("metaKey");
    public double clientX => D("clientX");
    public double clientY => D("clientY");
    public double pageX => D("pageX");
    public double pageY => D("pageY");
    public MouseButton button => (MouseButton)I("button");
    public string key => S("key");
    public string code => S("code");
    int CloseEvent.code => I("code");
    public string reason => S("reason");
    public bool wasClean => B("wasClean");
    public object data => G("data");
    public string origin => S("origin");
    public int pointerId => I("pointerId");
    public string pointerType => S("pointerType");
    public object state => G("state");
    public string returnValue { get => S("returnValue"); set => P("returnValue", value); }
    public DataTransfer dataTransfer => J("dataTransfer");
    public DataTransfer clipboardData => J("clipboardData");

    // ResizeObserver
    public void disconnect() => C("disconnect");
    public void observe(Element e) => C("observe", e);
    public void unobserve(Element e) => C("unobserve", e);
    public ResizeObserverSize[] borderBoxSize => A<ResizeObserverSize>("borderBoxSize");
    public ResizeObserverSize[] contentBoxSize => A<ResizeObserverSize>("contentBoxSize");
    public double inlineSize => D("inlineSize");
    public double blockSize => D("blockSize");

    // CanvasRenderingContext2D
    public object strokeStyle { get => G("strokeStyle"); set => P("strokeStyle", value); }
    public double lineWidth { get => D("lineWidth"); set => P("lineWidth", value); }
    public double shadowBlur { get => D("shadowBlur"); set => P("shadowBlur", value); }
    public void beginPath() => C("beginPath");
    public void closePath() => C("closePath");
    public void moveTo(double x, double y) => C("moveTo", x, y);
    public void lineTo(double x, double y) => C("lineTo", x, y);
    public void strokeRect(double x, double y, double w, double h) => C("strokeRect", x, y, w, h);

    // CodeMirror and its editor
    public DORSANIA.Libraries.ICodeMirrorEditor fromTextArea(Element e, object options) => (DORSANIA.Libraries.ICodeMirrorEditor)C("fromTextArea", e, options);
    public string getValue() => Str(C("getValue"));
}
