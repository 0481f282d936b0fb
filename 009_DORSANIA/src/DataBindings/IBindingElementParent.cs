/*
 * Internal contract for receiving value-change notices that are identified by an integer index.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA.DataBindings
{
	internal interface IBindingElementParent
	{
		void NotifyValueChanged(int index);
	}
}
