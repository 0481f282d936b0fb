/*
 * Contract taking an untyped command and parameter and returning a boolean result.
 */
namespace DORSANIA
{
	public interface ICommandTarget
	{
		bool ExecuteRoutedCommand(object command, object parameter);
	}
}
