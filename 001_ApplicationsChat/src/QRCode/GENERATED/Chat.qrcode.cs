using System.Windows;

using CS2JS;

#pragma warning disable 109
#pragma warning disable 1591

namespace QRCode.GENERATED
{
}
