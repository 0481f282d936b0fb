/*
 * Presets the generic action button with a resource-backed accept label and a command that accepts
 * the surrounding dialog.
 */
using DORSANIA.Model;
using DORSANIA.Commands;

namespace QUASADEX.UI.Controls.Buttons
{
    public class AcceptButtonControl : ActionButtonControl
    {
        public AcceptButtonControl()
        {
            Label   = new TextResourceModel("{DORSANIA.R.Button.Accept.Label}");
            Command = new DialogAcceptUICommand();
        }
    }
}
