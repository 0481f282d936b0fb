/*
 * A template's content is a DocumentFragment that can be cloned into the page.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface HTMLTemplateElement : HTMLElement
    {
        DocumentFragment content { get; }
    }
}
