/*
 * Abstract notification base for the focus-set and blur subtypes shown here.
 */
namespace DORSANIA.Commands
{
	public abstract class TextBoxFocusNotification : NotificationCommand
	{
	}
}
