/*
 * Describes the 2D drawing context that is obtained from a canvas through getContext.
 */
namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// Canvas2D
    /// </summary>
    public interface CanvasRenderingContext2D : RenderingContext, JavaScriptObject
    {
        /// <summary>
        /// Typed as object because a stroke style can be a colour string or a gradient or pattern
        /// object.
        /// </summary>
        object strokeStyle { get; set; }
        double lineWidth { get; set; }
        double shadowBlur { get; set; }

        /// <summary>
        /// Paths are built between beginPath and closePath with moveTo and lineTo.
        /// </summary>
        void beginPath();
        void closePath();
        void moveTo(double x, double y);
        void lineTo(double x, double y);
        void strokeRect(double x, double y, double w, double h);
    }
}
