namespace DORSANIA.Extensions
{
    using CS2JS.JavaScript;
    using CS2JS.JavaScript.HTML;

    /// <summary>
    /// Identification helpers.
    /// </summary>
    public static class ElementExtensions
    {
        /// <summary>
        /// Answers <c>true</c> when the [element] lives somewhere within a dialog.
        /// </summary>
        public static bool IsDialogContext(this Element e)
        {
            // Walks up from the element itself through every ancestor; it stops at the first
            // dialog presenter or returns false at the root.
            var result = false;
            while (e != null)
            {
                if (ControlManager.GetAssociatedControl(e) is Controls.Dialog.DialogPresenter)
                {
                    result = true;
                    break;
                }
                e = e.parentElement;
            }
            return result;
        }

        /// <summary>
        /// Answers the nearest ancestral on-screen control of the [element].
        /// </summary>
        public static Control GetControl(this Element e)
        {
            // The element itself is checked first, so an element that has a control returns that
            // control.
            while (e != null)
            {
                if (ControlManager.GetAssociatedControl(e) is Control control)
                    return control;

                e = e.parentElement;
            }
            return null;
        }
    }
}
