/*
 * Builds a QR code for given text and size inside a page element; the attribute holds a JavaScript
 * body for this, while the C# body appends a PNG image instead.
 */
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
        [JavaScript("function(e, p) { return new QRCode(e, p); }")]
        public static IQRCode Create(Element e, QRCodeParameters p)
        {
            // On .NET the code is drawn here, as a PNG image of the given size inside e.
            var png = QRCoder.PngByteQRCodeHelper.GetQRCode(p.text, QRCoder.QRCodeGenerator.ECCLevel.H, 10);
            var img = e.ownerDocument.createElement("img");
            // The PNG bytes go inline as a base64 data URI, and the width and height attributes
            // below scale the image to the requested size.
            img.setAttribute("src", "data:image/png;base64," + System.Convert.ToBase64String(png));
            img.setAttribute("width", p.width.ToString());
            img.setAttribute("height", p.height.ToString());
            e.appendChild(img);
            return img as IQRCode;
        }
    }
}
