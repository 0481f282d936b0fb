using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Libraries
{
    public class QRCodeParameters
    {
        public string text;
        public int width;
        public int height;
    }

    [GenerateByTemplate()]
    public static class QRCodeFactory
    {
        /// <summary>
        /// e is the host page element and p the options object, passed unchanged to the QRCode
        /// constructor.
        /// </summary>
        [JavaScript("function(e, p) { return new QRCode(e, p); }")]
        public static IQRCode Create(Element e, QRCodeParameters p)
        {
            // This body never runs in the browser; the JavaScript attribute replaces it, so
            // returning null here is never seen.
            return null;
        }
    }
}
