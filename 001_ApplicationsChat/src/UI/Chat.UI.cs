using System.Windows;

using CS2JS;

#pragma warning disable 109
#pragma warning disable 1591

using DORLERIA.Publications.Data;

using DORSANIA;

using QUASADEX.UI.Models;
using QUASADEX.UI.Controls;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace Applications.Chat.UI
{
}
