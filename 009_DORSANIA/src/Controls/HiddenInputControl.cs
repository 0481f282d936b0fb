/*
 * Renders a hidden input whose value is bound to Text. The control sets DoNotFocus in its
 * constructor.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;

namespace DORSANIA.Controls
{
	[ControlTemplate(@"
        <input type='hidden' name='input' value='{binding path=Text,element=this}' />
    ")]
	public partial class HiddenInputControl : InputControl
	{
		[NotifyProperty]
		public partial string Text { get; set; }


		public HiddenInputControl() : base()
		{
			this.DoNotFocus = true;
		}
	}
}
