/*
 * Selection UI command that carries one untyped Affected object.
 */
namespace DORSANIA.Commands
{
	public class SelectionExpandedUINotification : SelectionUICommand
	{
		public object Affected;
	}
}
