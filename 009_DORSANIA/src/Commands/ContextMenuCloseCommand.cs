/*
 * Declares a Command subtype with no members; only its runtime type sets it apart.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;
using DORSANIA.Extensions;

using DORSANIA.Controls;   
using DORSANIA.Model;

namespace DORSANIA.Commands
{
    public class ContextMenuCloseCommand : Command
    {
    }
}
