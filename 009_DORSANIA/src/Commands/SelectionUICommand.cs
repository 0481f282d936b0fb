/*
 * Abstract base for the three selection UI commands declared alongside it.
 */
namespace DORSANIA.Commands
{
	public abstract class SelectionUICommand : Command
	{
	}
}
