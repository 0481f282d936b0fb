/*
 * Adds nothing to QRCodeModel; all its behavior comes from that base class.
 */
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Models
{
    internal class TransferQRCodeModel : QRCodeModel
    {
        public TransferQRCodeModel()
        {
        }
    }
}
