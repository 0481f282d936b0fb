/*
 * Declares a NotificationCommand subtype with no members; its handlers can tell it apart only by
 * type.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;
using DORSANIA.Extensions;

using DORSANIA.Controls;
using DORSANIA.Interfaces;   

namespace DORSANIA.Commands
{
    public class ContextMenuPopulateAfterNotification : NotificationCommand
    {
    }
}
