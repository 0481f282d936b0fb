/*
 * Exposes only the read/write text value of a textarea.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface HTMLTextAreaElement : HTMLElement
    {
        string value { get; set; }
    }
}
