/*
 * Declares a NotificationCommand subtype with no members of its own, so instances carry only the
 * Sender, Parameter, UserContext and Trigger inherited from Command.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;
using DORSANIA.Extensions;

using DORSANIA.Controls;
using DORSANIA.Controls.Pagination; 
using DORSANIA.Controls.Table; 
using DORSANIA.Interfaces; 
using DORSANIA.Model;  

namespace DORSANIA.Commands
{
    public class ContextMenuExecutedNotification : NotificationCommand
    {
    } // class ContextMenuExecutedNotification
} // namespace DORSANIA.Commands
