using System.Windows;

using CS2JS;

using DORSANIA;

using QUASADEX.UI.Models;
using QUASADEX.UI.Controls;

using DORLERIA.Publications.Data;

using Applications.Chat.Controls;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace Applications.Chat.Controls
{
}
