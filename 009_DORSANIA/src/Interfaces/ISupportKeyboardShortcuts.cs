/*
 * Contract for handling a KeyboardEvent as a shortcut, with a boolean result.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Interfaces
{
	public interface ISupportKeyboardShortcuts
	{
		bool OnKeyboardShortcut(KeyboardEvent e);
	}
}
