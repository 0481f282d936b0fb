/*
 * Base for decorators that transform one matched element and return a NodeEnumerationResult to
 * DecorationManager. It also provides shared tag and class name constants and tracing that exists
 * only in DEBUG builds and prints only when Verbose is set.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
    public abstract class Decorator
    {
        protected bool Verbose = false;

        /// <summary>
        /// Tag names are upper case, matching how HTML documents report element tag names.
        /// </summary>
        protected const string HeaderTag = "HEADER", H1Tag = "H1", H2Tag = "H2", H3Tag = "H3", H4Tag = "H4", AnchorTag = "A";
        protected const string SectionHeaderStartClass = "SectionHeaderStart", OverlayContainerClass = "OverlayContainer", DialogPresenterFrameClass = "DialogPresenterFrame";

        [System.Diagnostics.Conditional("DEBUG")]
        protected void Trace(string m) { if (Verbose) RTE.console.log("[" + this + "] " + m); }
        protected void Warning(string m) { RTE.console.warn("[" + this + "] " + m); }

        public abstract NodeEnumerationResult ApplyTo(Element e);
    }
}
