/*
 * Pagination UI command that adds no members to PaginationUICommand.
 */
namespace DORSANIA.Commands
{
	public class PaginationColumnSelectCommand : PaginationUICommand
	{
	}
}
