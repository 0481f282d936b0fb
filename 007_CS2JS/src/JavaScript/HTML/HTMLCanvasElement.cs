/*
 * getContext returns the base RenderingContext, which callers treat as CanvasRenderingContext2D
 * when they ask for a 2D context.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface HTMLCanvasElement : HTMLElement
    {
        RenderingContext getContext(string contextType);
    }
}
