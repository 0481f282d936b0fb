using System.Windows;

using CS2JS;



using QUASADEX.UI.Models;
using QUASADEX.UI.Controls;

namespace Applications.Chat
{
}
