/*
 * Tab header command that carries the involved item as an untyped object.
 */
namespace DORSANIA.Commands
{
	public class TabItemSelectedUICommand : TabHeaderUICommand
	{
		public object Item;
	}
}
