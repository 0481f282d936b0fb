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

        /// <summary>
        /// The browser hands its globals over here when the code runs as .NET in the page; until then
        /// every global below throws.
        /// </summary>
        public static IHost Host { get; set; }

        public static Console console
        {
            get => Host?.console ?? throw FailUnsupported();
        }

        public static HTML.Document document
        {
            get => Host?.window.document ?? throw FailUnsupported();
        }

        public static HTML.Window window
        {
            get => Host?.window ?? throw FailUnsupported();
        }

        public static Browser.Storage sessionStorage
        {
            get => Host?.window.sessionStorage ?? throw FailUnsupported();
        }

        public static Browser.Navigator navigator
        {
            get => Host?.navigator ?? throw FailUnsupported();
        }

        public static JSON JSON
        {
            get => Host?.JSON ?? throw FailUnsupported();
        }

        /// <summary>
        /// Throws itself, so the throw expressions in the getters are never reached.
        /// </summary>
        private static Exception FailUnsupported()
        {
            throw new NotSupportedException("E2101-04: RTE is not a C# component.");
        }

    }

    /// <summary>
    /// The page's side: its globals, the objects only the page can make (new name(args), as
    /// XMLHttpRequest, WebSocket or ResizeObserver) and its console hook.
    /// </summary>
    public interface IHost
    {
        Console console { get; }
        HTML.Window window { get; }
        Browser.Navigator navigator { get; }
        JSON JSON { get; }

        object Create(string name, params object[] args);
        void HookConsole(Action<string, int> callback);
    }
}
