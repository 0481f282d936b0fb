/*
 * Abstract base for both tab item commands, each declaring its own Item.
 */
namespace DORSANIA.Commands
{
	public abstract class TabHeaderUICommand : Command
	{
	}
}
