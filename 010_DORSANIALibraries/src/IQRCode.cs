using CS2JS.JavaScript;

namespace DORSANIA.Libraries
{
    /// <summary>
    /// The QR code object drawn into a host page element.
    /// </summary>
    public interface IQRCode : JavaScriptObject
    {
    }
}
