/*
 * Action button with its own CSS class name and the close text label, carrying DialogCloseCommand
 * as its command.
 */
using DORSANIA.Commands;
using DORSANIA.Model;

namespace QUASADEX.UI.Controls.Buttons
{
    public class CloseButtonControl : ActionButtonControl
    {
        public CloseButtonControl()
        {
            ClassName = "CloseButtonControl";
            Label = new TextResourceModel("{DORSANIA.R.Button.Close.Label}");
            Command = new DialogCloseCommand();
        }
    }
}
