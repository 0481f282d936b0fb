/*
 * Abstract base that gives both table cell commands one shared Row field.
 */
namespace DORSANIA.Commands
{
	public abstract class TableControlCellCommand : Command
	{
		public object Row;
	}
}
