/*
 * Drives page start-up as a single instance. A state machine moves from initial through loading
 * (waiting for the window load event) and resources (building the global resource dictionary and
 * pulling a resource script) to decorator (applying page decoration and showing the body), then
 * ready. SetState starts each phase's work on entry, and the resource-script callbacks count
 * pending loads to decide when decoration may run. It also keeps a keyed cache of named objects
 * and lazily picks the decoration manager named in page metadata. After showing the page it routes
 * window key-up and click events to the context menu and to the main control's command chain.
 */
using System;
using System.Collections.Generic;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Decorators;
using DORSANIA.Extensions;
using DORSANIA.Interfaces;

namespace DORSANIA
{
    public class Application
    {
        /// <summary>
        /// Phases in the order they are entered; SetState runs work only on entering resources and
        /// decorator, while the others just record progress.
        /// </summary>
        private enum ApplicationState
        {
            initial,
            loading,
            resources,
            decorator,
            ready
        }

        /// <summary>
        /// The single instance; the constructor sets it and nothing clears it, so constructing a
        /// second Application throws.
        /// </summary>
        private static Application _instance;

        /// <summary>
        /// Cache behind GetObject and DropObject, keyed by caller-chosen names such as
        /// "menucontainer".
        /// </summary>
        private readonly Dictionary<string, object> _namedobjects;
        /// <summary>
        /// Assigned only when the resources state is entered, so it is null before that.
        /// </summary>
        private GlobalResourceDictionary _global;
        private ApplicationState _state;
        /// <summary>
        /// Number of appended script elements whose load or error callback has not fired yet; when
        /// it reaches zero, the next script is requested or decoration starts.
        /// </summary>
        private int _pendingresources;
        private ContextMenu _contextmenu;
        /// <summary>
        /// Base address taken from metadata; each queued name is appended after a slash, e.g. "res"
        /// plus "resource.js" gives "res/resource.js".
        /// </summary>
        private string _resourceuri;
        /// <summary>
        /// Queue of script file names still to request, consumed from the front.
        /// </summary>
        private readonly List<string> _resources;

        public Application()
        {
            if (_instance != null)
            {
                throw new Exception("E2103-17: DORSANIA application instance was already created.");
            }

            _instance = this;
            _state = ApplicationState.initial;

            _namedobjects = new Dictionary<string, object>();
            // Deferred so the meta tag is read and the decorator created only on first access to
            // DefaultDecorator, at the latest during ApplyPageDecoration.
            _pagedecor = new Lazy<DecorationManager>(ValidateDecorator);
            _resources = new List<string>();
        }

        public ContextMenu ContextMenu
        {
            get { return _contextmenu; }
            set { SetContextMenu(value); }
        }

        public DecorationManager DefaultDecorator { get { return _pagedecor.Value; } }
        private readonly Lazy<DecorationManager> _pagedecor;

        public static Application Instance { get { return _instance; } }

        public bool Verbose = false;

        /// <summary>
        /// Trace calls are compiled only when DEBUG is defined, and even then print only while
        /// Verbose is set.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        protected void Trace(string m) { if (Verbose) RTE.console.log("[" + this + "] " + m); }
        protected void Warning(string m) { RTE.console.warn("[" + this + "] " + m); }
        /// <summary>
        /// Reads a type name from the cs2js:decorator meta tag and instantiates it reflectively. A
        /// missing tag silently falls back to DefaultContentDecorationManager. A name whose type is
        /// not found, or is not a DecorationManager, warns and then falls back, so the result is
        /// never null.
        /// </summary>
        private DecorationManager ValidateDecorator()
        {
            string name = RTE.document.getMetaContent("cs2js:decorator");
            DecorationManager decorator = null;

            if (!Utility.IsEmptyString(name))
            {
                Type type = Utility.FindType(name);
                decorator = type == null ? null : Activator.CreateInstance(type) as DecorationManager;

                if (decorator == null)
                {
                    Warning("W2093-01: decoration manager [" + name + "] was not created, using default.");
                }

            }

            if (decorator == null)
            {
                decorator = new DefaultContentDecorationManager();
            }

            Trace("using decoration manager [" + decorator + "].");
            return decorator;
        }

        /// <summary>
        /// If readyState is not yet "complete", it waits for the window load event in the loading
        /// state; otherwise it enters resources at once, which synchronously starts resource
        /// loading.
        /// </summary>
        public void Start()
        {
            if (!IsDocumentReady())
            {
                RTE.window.addEventListener("load", new Action(OnDocumentLoaded));
                SetState(ApplicationState.loading);
            }
            else
            {
                SetState(ApplicationState.resources);
            }
        }

        /// <summary>
        /// Hands the argument to ResourceTranslator together with the global dictionary, which
        /// exists only once the resources state has been entered.
        /// </summary>
        public void LoadResource(object argument)
        {
            ResourceTranslator.Apply(argument, _global);
            Trace("resource was applied.");
        }

        /// <summary>
        /// Returns the cached object for key. On a miss with a factory, the result is created and
        /// stored, so later calls reuse it even if the factory returned null. On a miss without a
        /// factory, nothing is stored and null is cast to T.
        /// </summary>
        public T GetObject<T>(string key, Func<T> factory = null)
        {
            object o;
            if (!_namedobjects.TryGetValue(key, out o))
            {
                if (factory != null)
                {
                    o = factory();
                    _namedobjects.Add(key, o);
                    Trace("named object '" + key + "' created [" + o + "].");
                }
                else
                {
                    Trace("named object '" + key + "' was not found.");
                    o = null;
                }
            }
            return (T)o;
        }
        /// <summary>
        /// Only forgets the cache entry; an object such as the menu container element stays where
        /// it was attached, and the next GetObject with a factory creates a new one.
        /// </summary>
        public void DropObject(string key)
        {
            _namedobjects.Remove(key);
        }

        /// <summary>
        /// Normalizes an empty meta value to null so callers test a single case.
        /// </summary>
        private string GetMetaContent(string metatag)
        {
            string value = RTE.document.getMetaContent(metatag);
            value = value.IsEmptyString() ? null : value;
            return value;
        }

        /// <summary>
        /// Setting the current state again does nothing. The field is updated before the entry work
        /// runs, so nested calls from that work, such as RenderDocument moving to ready, see the
        /// new state.
        /// </summary>
        private void SetState(ApplicationState snew)
        {
            if (_state != snew)
            {
                Trace("state " + _state + " -> " + snew);
                _state = snew;
                switch (_state)
                {
                    case ApplicationState.resources:
                        InstallGlobalResourceDictionary();
                        break;
                    case ApplicationState.decorator:
                        RenderDocument();
                        break;
                }
            }
        }

        private bool IsDocumentReady()
        {
            Trace("readystate: " + RTE.document.readyState);
            return RTE.document.readyState == "complete";
        }

        private void OnDocumentLoaded()
        {
            // Guarded by the loading state, so the listener advances only a start-up that is still
            // waiting, and only once the document reports complete.
            if (IsDocumentReady() && _state == ApplicationState.loading)
            {
                SetState(ApplicationState.resources);
            }
        }

        /// <summary>
        /// Decoration runs before the body is shown and window listeners are attached, so the page
        /// first becomes visible already decorated.
        /// </summary>
        private void RenderDocument()
        {
            Trace("ready to launch ...");
            ApplyPageDecoration();
            Show();
            SetState(ApplicationState.ready);
        }

        /// <summary>
        /// The dictionary is loaded and published to ResourceManager before any resource script is
        /// requested.
        /// </summary>
        private void InstallGlobalResourceDictionary()
        {
            _global = new GlobalResourceDictionary();
            _global.Load();
            ResourceManager.GlobalDictionary = _global;

            InitiateTryLoadResource();
        }

        /// <summary>
        /// The distribution-point tag takes precedence, and resource-location is consulted only
        /// when the first is absent or empty. If neither yields an address, nothing is pending and
        /// decoration starts immediately; otherwise the script callbacks trigger it later.
        /// </summary>
        private void InitiateTryLoadResource()
        {
            if (!TryLoadResourceFrom("cs2js:distribution-point"))
            {
                TryLoadResourceFrom("cs2js:resource-location");
            }

            if (_pendingresources == 0)
            {
                GotoDecoratorState();
            }
        }

        private string GetDefaultLanguage()
        {
            return RTE.document.documentElement.getAttribute("lang") ?? "en";
        }
        private string GetBrowserLanguage()
        {
            // [navigator.language] Returns, as a string, the preferred language of the user, usually the language of the browser UI.
            string value = RTE.navigator.language ?? "en";
            // Keeps only the first two characters, e.g. "de-AT" becomes "de"; a null language
            // gives "en".
            if (2 < value.Length) value = value.Substring(0, 2);

            return value;
        }

        /// <summary>
        /// Returns true when the meta tag holds an address; that address becomes the base URI, and
        /// "resource.js" is queued and requested. The browser and document languages only go to the
        /// trace.
        /// </summary>
        private bool TryLoadResourceFrom(string metatag)
        {
            bool retval = false;
            string address = GetMetaContent(metatag);
            if (!Utility.IsEmptyString(address))
            {
                string second = GetBrowserLanguage();
                string first = GetDefaultLanguage();

                _resourceuri = address;
                _resources.Add("resource.js");

                Trace("U4129-01: application language disposition:\nbrowser:   " + second +
                        "\ndocument:  " + first +
                        "\nsupported: " + GetMetaContent("dorsania:supported-languages"));

                RequestNextResource();
                retval = true;
            }
            return retval;
        }

        private string IsLanguageSupported(string lang)
        {
            string command;
            string retval = null;

            command = GetMetaContent("dorsania:supported-languages");
            if (command != null)
            {
                foreach (string identifiers in command.SplitIdentifierList())
                {
                    if (lang.StartsWith(identifiers))
                    {
                        retval = identifiers;
                        break;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Takes the first queued name, builds a script element for it and appends it to the head,
        /// which makes the browser fetch and run it. Returns false when the queue is empty, telling
        /// the caller that loading has finished.
        /// </summary>
        private bool RequestNextResource()
        {
            bool retval = false;
            if (0 < _resources.Count)
            {
                string address = _resourceuri + "/" + _resources[0];
                _resources.RemoveAt(0);

                HTMLElement e = (HTMLElement)RTE.document.createElement("script");
                e.setAttribute("src", address);

                e.addEventListener("load", new Action(OnResourceScriptLoaded));
                e.addEventListener("error", new Action(OnResourceScriptNotLoaded));

                _pendingresources += 1; // next expected response

                Trace("loading resource " + address + " (" + _pendingresources + ") ...");
                RTE.document.head.appendChild(e);

                retval = true;
            }
            return retval;
        }
        private void OnResourceScriptLoaded()
        {
            // The next queued script is requested only when none is outstanding; when the queue is
            // also empty, the decorator state is entered. With one queued name the count goes from
            // 1 to 0, the queue is empty, and decoration starts.
            if (--_pendingresources == 0)
            {
                if (!RequestNextResource())
                {
                    Trace("resources loaded, presumably.");
                    GotoDecoratorState();
                }
            }
            else
            {
                Trace("resource loaded, still pending ...");
            }
        }
        /// <summary>
        /// A failed script counts as settled, so start-up proceeds to decoration once nothing is
        /// outstanding.
        /// </summary>
        private void OnResourceScriptNotLoaded()
        {
            Trace("resources NOT loaded.");
            if (--_pendingresources == 0)
            {
                GotoDecoratorState();
            }
        }
        /// <summary>
        /// Only moves forward from resources, so a callback arriving in any other state cannot
        /// render the document a second time.
        /// </summary>
        private void GotoDecoratorState()
        {
            if (_state == ApplicationState.resources)
            {
                SetState(ApplicationState.decorator);
            }
        }

        private void ApplyPageDecoration()
        {
            Trace("applying decoration ...");
            DefaultDecorator.ApplyTo(RTE.document.body);
        }

        /// <summary>
        /// Listeners are attached before the body is made visible by setting display to block.
        /// </summary>
        private void Show()
        {
            HTMLElement body = RTE.document.body;
            AddEventListeners();
            body.style.setProperty("display", "block");
        }

        private void AddEventListeners()
        {
            RTE.window.addEventListener<MouseEvent>("mousedown", OnWindowMouseDown);
            RTE.window.addEventListener<KeyboardEvent>("keyup", OnWindowKeyUp);
            RTE.window.addEventListener<MouseEvent>("click", OnWindowClick);
        }

        /// <summary>
        /// A fixed-position div at the top-left of the body, created on first access and cached
        /// under "menucontainer".
        /// </summary>
        public Element MenuContainer { get { return GetMenuContainer(); } }
        private Element GetMenuContainer()
        {
            return GetObject("menucontainer", CreateMenuContainer);
        }
        private Element CreateMenuContainer()
        {
            Element e = RTE.document.createElement("div");
            e.setAttribute("id", "menucontainer");
            e.setAttribute("style", "position: fixed; top: 0; left: 0;");
            RTE.document.body.appendChild(e);

            return e;
        }

        private void SetContextMenu(ContextMenu value)
        {
            _contextmenu = value;
        }

        /// <summary>
        /// Only arrow keys reach the context menu, and only when one is set; for those, propagation
        /// and the default action are stopped. Escape, Enter and every other key return here
        /// without effect.
        /// </summary>
        private void OnWindowKeyUp(KeyboardEvent ev)
        {
            switch (ev.code)
            {
                case "Escape":
                case "Enter":
                    return;
                case "ArrowUp":
                case "ArrowDown":
                case "ArrowLeft":
                case "ArrowRight":
                    break;
                default:
                    return;
            }
            if (_contextmenu != null)
            {
                ev.stopPropagation();
                ev.preventDefault();
                _contextmenu.OnKeyUp(ev);
            }
        }
        private void OnWindowMouseDown(MouseEvent e)
        {
        }
        /// <summary>
        /// Every window click sends a ContextMenuCloseCommand, routed from the main control's
        /// parent element upward.
        /// </summary>
        private void OnWindowClick(MouseEvent e)
        {
            SendRoutedCommand(new ContextMenuCloseCommand());
        }

        public Control MainControl { get; set; }
        /// <summary>
        /// Nothing is sent until a main control exists and has a parent element, because
        /// CommandManager starts the route there.
        /// </summary>
        private void SendRoutedCommand(Command command)
        {
            if (MainControl != null && MainControl.Parent != null)
            {
                CommandManager.SendRoutedCommand(MainControl.Parent, command);
            }
        }
    }
}
