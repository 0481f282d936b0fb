/*
 * Read-only flags that a contact collection context exposes: whether removal is allowed and
 * whether to navigate.
 */
using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Controls;

using Applications.Chat.Data;
using Applications.Chat.Extensions;

using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;

namespace Applications.Chat.Models.Abstract
{
    interface IContactCollectionContext
    {
        bool CanRemove { get; }
        bool ShouldNavigate { get; }        
    }
}
