/*
 * Tab header command that carries the involved item as an untyped object.
 */
namespace DORSANIA.Commands
{
	public class TabItemClickedUICommand : TabHeaderUICommand
	{
		public object Item;
	}
}
