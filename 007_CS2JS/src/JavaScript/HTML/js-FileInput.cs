/*
 * A read-only list of File objects indexed from 0 to length-1, and a file input that exposes one.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface FileList : JavaScriptObject
    {
        int length { get; }

        File this[int index] { get; }
    }

    public interface HTMLFileInputElement : HTMLInputElement, HTMLElement
    {
        FileList files { get; }
    }
}
