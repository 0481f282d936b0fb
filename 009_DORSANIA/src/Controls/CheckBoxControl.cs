/*
 * Mirrors a native checkbox to and from IsChecked, and mirrors IsEnabled to the input's disabled
 * state. Property changes are written to the input, and user changes are written back to
 * IsChecked. A flag set during OnChange stops the resulting notification from writing the same
 * value back.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;

using DORSANIA.Attributes;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <input class='.' name='input' type='checkbox' onchange='OnChange' />
    ")]
    public partial class CheckBoxControl : InputControl
    {
        private bool _inchange;
        [NotifyProperty]
        public partial bool IsChecked { get; set; }

        public CheckBoxControl()
        {
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            // Applies values that were set before the input existed.
            Input.@checked = IsChecked;
            Input.disabled = !IsEnabled;
        }
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            
            if( Input != null && _inchange == false)
            {
                if (name == "IsChecked")
                {
                    Input.@checked = IsChecked;
                }
                else if (name == "IsEnabled")
                {
                    Input.disabled = !IsEnabled;
                }
            }
        }
        protected void OnChange()
        {
            try
            {
                // The finally block clears the flag even if a handler of the IsChecked change
                // throws.
                _inchange = true;
                IsChecked = Input.@checked;
            }
            finally
            {
                _inchange = false;
            }
        }
    }
}
