/*
 * Table cell command that inherits only the untyped Row field.
 */
namespace DORSANIA.Commands
{
	public class TableControlCellFilterByValueCommand : TableControlCellCommand
	{
	}
}
