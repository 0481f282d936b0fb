/*
 * Describes the browser key/value storage object: string keys and values, lookup of a key by
 * position, and removal of one item or all of them.
 */
namespace CS2JS.JavaScript.Browser
{
    public interface Storage : JavaScriptObject
    {
        int length { get; }

        string key(int index);

        string getItem(string key);
        void setItem(string key, string value);
        void removeItem(string key);
        void clear();
    }
}
