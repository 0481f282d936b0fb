/*
 * Action button labelled with the cancel text resource, carrying DialogCancelUICommand, which
 * DetailControl handles by calling the model's Cancel.
 */
using DORSANIA.Commands;
using DORSANIA.Model;

namespace QUASADEX.UI.Controls.Buttons
{
    public class CancelButtonControl : ActionButtonControl
    {
        public CancelButtonControl()
        {
            Label = new TextResourceModel("{DORSANIA.R.Button.Cancel.Label}");
            Command = new DialogCancelUICommand();
        }
    }
}
