/*
 * Focus notification subtype that adds nothing to TextBoxFocusNotification.
 */
namespace DORSANIA.Commands
{
	public class TextBoxFocusSetNotification : TextBoxFocusNotification
	{
	}
}
