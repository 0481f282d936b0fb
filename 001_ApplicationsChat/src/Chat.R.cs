using System.Windows;

using CS2JS;

using DORLERIA.Data;
using DORLERIA.Data.Rendering;

using DORSANIA.QRCode;

using QUASADEX.UI.Models;
using QUASADEX.UI.Controls;
using QUASADEX.Features;

namespace Applications.Chat
{
}
