/*
 * Clipboard event data. A DataTransfer gives string data by format, the files, and an item list
 * whose entries report their kind and MIME type.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface ClipboardEvent : Event, JavaScriptObject
    {
        DataTransfer clipboardData { get; }
    }

    public interface DataTransfer : JavaScriptObject
    {
        string dropEffect { get; }
        string effectAllowed { get; }
        FileList files { get; }
        DataTransferItemList items { get; }

        string getData(string format);
    }

    /// <summary>
    /// Unlike its siblings here, this interface does not extend JavaScriptObject.
    /// </summary>
    public interface DataTransferItem
    {
        string kind { get; }
        string type { get; }
    }

    public interface DataTransferItemList : JavaScriptObject
    {
        int length { get; }

        DataTransferItem this[int index] { get; }
        void remove(int index);
        void clear();
    }
}
