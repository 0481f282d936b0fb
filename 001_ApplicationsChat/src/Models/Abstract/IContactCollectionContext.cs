using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Controls.Html;
using DORSANIA.Controls.Panels;
using DORSANIA.CSS;
using DORSANIA.GridView;
using DORSANIA.GridView.Columns;
using DORSANIA.TreeView;

using Applications.Chat.Controls.Panels;
using Applications.Chat.Controls.Modals;
using Applications.Chat.Data;
using Applications.Chat.Extensions;
using Applications.Chat.Views;

using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;

namespace Applications.Chat.Models.Abstract
{
    /// <summary>
    /// Lets a contact collection ask its host whether contacts may be removed and whether selecting
    /// one should navigate.
    /// </summary>
    interface IContactCollectionContext
    {
        bool CanRemove { get; }
        bool ShouldNavigate { get; }        
    }
}
