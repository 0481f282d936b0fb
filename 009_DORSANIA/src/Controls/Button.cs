/*
 * Wraps a native button. When clicked, it routes its Command and CommandParameter starting from
 * that button, and its disabled state is bound to the command's IsDisabled. The button element is
 * captured in RenderComplete. Styling, the submit type for IsDefault and focus handling all act on
 * that captured element, so they have no effect before rendering.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;
using DORSANIA.Commands;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <button name='button' onclick='OnClick' disabled='{binding path=Command/IsDisabled,element=this}'>
            <span name='content' />
        </button>
    ")]
    public partial class Button : LayoutControl, IControlWithContent
    {
        [NotifyProperty]
        public partial object Command { get; set; }
        [NotifyProperty]
        public partial object CommandParameter { get; set; }
        [NotifyProperty]
        public partial object Content { get; set; }
        [NotifyProperty]
        public partial bool IsDefault { get; set; }

        public Element ContentElement
        {
            get
            {
                // Exposes the template's inner span named content, or whatever TryGetElement
                // yields when it is absent.
                return TryGetElement("content");
            }
        }

        private Element _button;

        public Button()
        {
            IsDefault = false;
        }

        protected override void RenderComplete()
        {
            // Captured before base.RenderComplete, so work done during the base call can already
            // see the element.
            _button = GetElement("button");
            base.RenderComplete();
        }
        protected override void OnApplyStyle()
        {
            Style style = GetDefaultStyle();
            if (style != null && _button != null)
            {
                style.ApplyTo(_button);
            }
        }
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            // The submit type makes the button submit its enclosing form, including when Enter is
            // pressed there. The attribute is only written once the button exists.
            if ( name == "IsDefault" && _button != null)
            {
                if (IsDefault)
                {
                    _button.setAttribute("type", "submit");
                }
                else
                {
                    _button.removeAttribute("type");
                }
            }
            else if ( name == "Command")
            {
                Trace("command [" + Command + "] assigned.");
            }
        }
        /// <summary>
        /// Returning true reports that focus was placed on the button. Otherwise it warns and lets
        /// the base class decide.
        /// </summary>
        protected override bool OnFocusAssigned()
        {
            if (_button != null)
            {
                FocusManager.SetFocus((HTMLElement)_button);
                return true;
            }
            else
            {
                Warning("W2405-03: nothing to focus.");
                return base.OnFocusAssigned();
            }
        }
        protected void OnClick(MouseEvent e)
        {
            e.stopPropagation();
            e.preventDefault();

            // Unlike the link control, routing starts at the button element itself.
            CommandManager.SendRoutedCommand(_button, Command, CommandParameter);
        }
    }
}
