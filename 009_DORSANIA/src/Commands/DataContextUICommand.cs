/*
 * Declares an abstract Command base with no members, used to group derived command types.
 */
using CS2JS;

using CS2JS.DotNet;

using DORSANIA.Attributes;

using DORSANIA.Controls;

namespace DORSANIA.Commands
{
    public abstract class DataContextUICommand : Command
    {
    }

}
