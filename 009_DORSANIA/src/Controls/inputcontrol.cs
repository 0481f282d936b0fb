/*
 * Base for controls whose template holds an input element named "input". After rendering, it
 * caches that element in Input, copies PublicName into its name attribute and mirrors IsEnabled
 * into the disabled attribute. Later changes to either property repeat the matching step. Input
 * stays null when the template has no such element, and those steps then do nothing.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Controls
{
    public partial class InputControl : LayoutControl
    {
        protected HTMLInputElement Input { get; private set; }

        //
        // Public properties ...
        //

        [NotifyProperty] public partial string PublicName { get; set; }

        public bool DoNotFocus { get; set; }

        //
        // Control implementation ...
        //

        protected override void RenderComplete()
        {
            base.RenderComplete();

            // When the element is missing, TryGetElement yields null and Input stays null.
            Input = (HTMLInputElement)TryGetElement("input");

            UpdatePublicName();

            OnIsEnabledChanged();
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
            case "PublicName":
                UpdatePublicName();
                break;

            case "IsEnabled":
                OnIsEnabledChanged();
                break;
            }
        }

        protected override bool OnFocusAssigned()
        {
            // Returns false when there is no input or DoNotFocus is set, so the control does not
            // take focus.
            if ((Input != null) && !DoNotFocus)
            {
                Input.focus();

                return true;
            }

            return false;
        }

        //
        // Helpers ...
        //

        protected virtual void OnIsEnabledChanged()
        {
            if (Input != null)
            {
                if (IsEnabled)
                {
                    Input.removeAttribute("disabled");
                }
                else
                {
                    // disabled is a boolean attribute, so its presence with an empty value is
                    // enough.
                    Input.setAttribute("disabled", "");
                }
            }
        }

        /// <summary>
        /// Requires Input to be set, which means RenderComplete has found the input element. A null
        /// or empty value removes the attribute; for example, ("placeholder", "") clears it.
        /// </summary>
        protected void ApplyAttribute(string attribute, string value)
        {
            if (!Utility.IsEmptyString(value))
            {
                Input.setAttribute(attribute, value);
            }
            else
            {
                Input.removeAttribute(attribute);
            }
        }

        private void UpdatePublicName()
        {
            // An empty PublicName writes nothing and leaves any earlier name attribute in place.
            if (!Utility.IsEmptyString(PublicName) && (Input != null))
            {
                Input.setAttribute("name", PublicName);

                Trace("R2643-11: public name '" + PublicName + "' assigned.");
            }
        }
    }
}
