/*
 * Selection UI command that adds no members to SelectionUICommand.
 */
namespace DORSANIA.Commands
{
	public class SelectionSelectedUICommand : SelectionUICommand
	{
	}
}
