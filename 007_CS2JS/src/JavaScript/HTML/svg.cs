/*
 * These SVG types let a caller set x and y on a point made with createSVGPoint, then map it with
 * matrixTransform using getScreenCTM or its inverse.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface SVGElement : Element
    {
        SVGPoint createSVGPoint();
        SVGMatrix getScreenCTM();
    }

    public interface SVGMatrix : JavaScriptObject
    {
        SVGMatrix inverse();
    }

    public interface SVGPoint : JavaScriptObject
    {
        double x { get; set; }
        double y { get; set; }

        SVGPoint matrixTransform(SVGMatrix m);
    }
}
