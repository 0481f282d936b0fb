/*
 * Session history: its length, moving back or by a relative offset, and pushing a new state entry.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface History : JavaScriptObject
    {
        int length { get; }

        void back();
        void go(int relpos);
        void pushState(object state, string title, string url);
    }
}
