/*
 * Lets a command expose its filtering and pagination parameters, the type
 * RecordSetDescriptor.CommandTemplate expects.
 */
using QUASADEX.Commands.Database.Parameters;

namespace QUASADEX.Interfaces
{
    public interface ICommandWithTableViewSupport
    {
        RecordSetFilteringParameters Filtering { get; }
        RecordSetPaginationParameters Pagination { get; }
    }
}
