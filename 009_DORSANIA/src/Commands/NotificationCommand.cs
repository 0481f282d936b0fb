/*
 * Declares an abstract Command base with no members, from which the notification commands derive.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;
using DORSANIA.Extensions;

using DORSANIA.Controls;   

namespace DORSANIA.Commands
{
    public abstract class NotificationCommand : Command
    {
    }
}
