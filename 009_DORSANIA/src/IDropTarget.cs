/*
 * Drag-and-drop contract: enter and leave return booleans, drop returns nothing.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
	public interface IDropTarget
	{
		bool OnDragEnter(DragEvent e);
		bool OnDragLeave(DragEvent e);
		void OnDrop(DragEvent e);
	}
}
