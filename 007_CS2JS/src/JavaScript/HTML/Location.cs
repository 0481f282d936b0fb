/*
 * Exposes the current page address as settable parts, and reload with an optional force flag that
 * defaults to false.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface Location : JavaScriptObject
    {
        string hash { get; set; }
        string host { get; set; }
        string href { get; set; }
        string search { get; set; }
        string pathname { get; set; }
        string protocol { get; set; }

        void reload(bool force = false);
    }
}
