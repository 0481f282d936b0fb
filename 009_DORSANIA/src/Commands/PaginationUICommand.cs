/*
 * Declares an abstract PaginationUICommand base and two concrete subclasses. None of them adds
 * members, so handlers can tell them apart only by runtime type.
 */
using CS2JS;

using CS2JS.JavaScript.HTML;

using CS2JS.DotNet;

using DORSANIA.Attributes;
using DORSANIA.Extensions;

namespace DORSANIA.Commands
{
    public abstract class PaginationUICommand : Command
    {
    } // class PaginationUICommand

    public class PaginationSortingClearCommand : PaginationUICommand
    {
    } // class PaginationSortingClearCommand

    public class PaginationFilteringClearCommand : PaginationUICommand
    {
    } // class PaginationFilteringClearCommand
} // namespace DORSANIA.Commands
