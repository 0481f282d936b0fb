/*
 * Declares a NotificationCommand subtype that adds no members; only its runtime type distinguishes
 * it.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;
using DORSANIA.Extensions;

using DORSANIA.Controls;   

namespace DORSANIA.Commands
{
    public class ColumnHeaderNotification : NotificationCommand
    {
    }
}
