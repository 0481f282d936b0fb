/*
 * Draws a plus or minus box from one of three templates, chosen by IsVisible and IsExpanded, and
 * handles mousedown on the parent element. A click either sends a routed command or, if no command
 * is set, toggles IsExpanded. Visibility and expansion changes rerender through Invalidate, while
 * size changes restyle the element named g. ExpandedStateChanged fires only when IsExpanded
 * differs from the last value reported. The listener is attached after the first render completes,
 * so Parent must exist by then.
 */
using CS2JS;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using CS2JS.JavaScript.SVG;
using DORSANIA.Attributes;
using DORSANIA.Extensions;

namespace DORSANIA.Controls
{
	[ControlTemplate("collapsed", @"
        <span class='IconBox'>
            <svg name='g' xmlns='http://www.w3.org/2000/svg' viewBox='-8 -8 16 16' class='ExpanderButton' >
              <rect x='-7' y='-7' width='14' height='14' />
              <path d='M -4,0 L 4,0 M 0,-4 L 0,4' />
            </svg>
        </span>
    ")]
	[ControlTemplate("expanded", @"
        <span class='IconBox'>
            <svg name='g' xmlns='http://www.w3.org/2000/svg' viewBox='-8 -8 16 16' class='ExpanderButton' >
              <rect x='-7' y='-7' width='14' height='14' />
              <path d='M -4,0 L 4,0' />
            </svg>
         </span>
    ")]
	[ControlTemplate("hidden", @"
        <span name='g' class='IconBox'>
            <svg xmlns='http://www.w3.org/2000/svg' viewBox='-8 -8 16 16' class='ExpanderButton' />
         </span>
    ")]
	[CssStyle(CssStyleScope.Global, "ExpanderButton", @"
        fill: 'rgba(200, 200, 200, 0.2)';
        stroke: darkgray;
    ")]
	public partial class ExpanderButtonControl : LayoutControl
	{
		/// <summary>
		/// Keeps later RenderComplete calls from attaching a second mousedown listener.
		/// </summary>
		private bool _listeneradded;

		/// <summary>
		/// Last IsExpanded value that was reported, starting false like the property itself.
		/// </summary>
		private bool _wasexpanded;

		[NotifyProperty]
		public partial bool IsExpanded { get; set; }

		[NotifyProperty]
		public partial bool IsVisible { get; set; }

		[NotifyProperty]
		public partial double Height { get; set; }

		[NotifyProperty]
		public partial double Width { get; set; }

		public string CommandType { get; set; }

		[NotifyProperty]
		public partial ICommand Command { get; set; }


		public object Parameter { get; set; }



		public event System.EventHandler ExpandedStateChanged;



		/// <remarks> default 16.</remarks>
		public ExpanderButtonControl() : base()
		{
			// These assignments trigger UpdateSize, which does nothing until element g exists;
			// RenderComplete applies the size again after rendering.
			Height = Width = 16.0;
			_wasexpanded = false;
		}



		protected override void RenderComplete()
		{
			base.RenderComplete();
			UpdateSize();
			if (!_listeneradded)
			{
				Parent.addEventListener<MouseEvent>("mousedown", this.OnClick);
				_listeneradded = true;
			}
		}



		/// <remarks> e.g. Width/Height, on IsVisible - Invalidate, </remarks> 
		protected override void OnPropertyChanged(string name)
		{
			base.OnPropertyChanged(name);
			switch (name)
			{
				case "IsExpanded":
					{
						// The event fires only on a real change, but the template is invalidated
						// in either case.
						if (_wasexpanded != IsExpanded)
						{
							_wasexpanded = IsExpanded;
							if (ExpandedStateChanged != null)
							{
								ExpandedStateChanged(this, null);
							}
						}
						Invalidate();
						break;
					}

				case "IsVisible":
					{
						Invalidate();
						break;
					}

				case "Height":
				case "Width":
					{
						UpdateSize();
						break;
					}
			}
		}


		protected override Templates.ControlTemplate SelectControlTemplate()
		{
			string key;
			if (IsVisible)
			{
				key = IsExpanded ? "expanded" : "collapsed";
			}
			else
			{
				// In the hidden template, g is the span itself, so sizing still applies to it.
				key = "hidden";
			}
			return ValidateDictionary().LookupControlTemplate(key);
		}


		private void OnClick(MouseEvent e)
		{
			// Stops the mousedown from triggering default browser handling or reaching handlers on
			// outer elements.
			e.preventDefault();
			e.stopPropagation();

			// Command takes precedence over CommandType. Neither path toggles IsExpanded itself,
			// so the command's handler must do that.
			if (Command != null)
			{
				CommandManager.SendRoutedCommand(Parent, this.Command, this.Parameter);
			}
			else if (CommandType != null)
			{
				// The type name is resolved and a new instance is created with its parameterless
				// constructor on every click.
				object command = System.Activator.CreateInstance(Utility.FindType(CommandType));
				CommandManager.SendRoutedCommand(Parent, command, Parameter);
			}
			else
			{
				Trace("W2740-02: property [Command, CommandType] was not set, click ignored.");
				this.IsExpanded = !this.IsExpanded;
			}
		}


		private void UpdateSize()
		{
			// Returns null before rendering, and then no size is applied.
			var g = ((HTMLElement) TryGetElement("g"));
			if (g != null)
			{
				// Width 16 gives "16px".
				g.style.width = Width.ToString() + "px";
				g.style.height = Height.ToString() + "px";
				Trace("update size " + g.style.width + ", " + g.style.height);
			}
		}
	}
}
