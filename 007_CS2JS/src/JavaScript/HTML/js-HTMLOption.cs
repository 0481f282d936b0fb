/*
 * In a select element, selectedIndex and value are both settable, and item returns the option at a
 * given index.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface HTMLOptionElement : HTMLElement
    {
        string value { get; }
    }

    public interface HTMLSelectElement : HTMLElement
    {
        int selectedIndex { get; set; }
        string value { get; set; }
        HTMLOptionElement item(int index);
    }
}
