/*
 * Declares the console methods log, warn and info, each taking a single string.
 */
namespace CS2JS.JavaScript
{
    public interface Console : JavaScriptObject
    {
        void log(string m);
        void warn(string m);
        void info(string m);
    }
}
