/*
 * Declares a Command subtype with no members of its own; it carries only the inherited Command
 * fields.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;
using DORSANIA.Extensions;

using DORSANIA.Controls;   

namespace DORSANIA.Commands
{
    public class BrowserNavigateCommand : Command
    {
    } // class BrowserNavigateCommand
} // namespace DORSANIA.Commands
