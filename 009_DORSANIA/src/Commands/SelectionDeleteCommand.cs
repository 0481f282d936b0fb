/*
 * Command type that adds no members; only its type distinguishes it.
 */
namespace DORSANIA.Commands
{
	public class SelectionDeleteCommand : Command
	{
	}
}
