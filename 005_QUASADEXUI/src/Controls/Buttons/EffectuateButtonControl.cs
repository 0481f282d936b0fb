/*
 * Action button labelled with the effectuate text resource, carrying DialogEffectuateUICommand,
 * which DetailControl handles by calling the model's Effectuate.
 */
using DORSANIA.Commands;
using DORSANIA.Model;

namespace QUASADEX.UI.Controls.Buttons
{
    public class EffectuateButtonControl : ActionButtonControl
    {
        public EffectuateButtonControl()
        {
            Label = new TextResourceModel("{DORSANIA.R.Button.Effectuate.Label}");
            Command = new DialogEffectuateUICommand();
        }
    }
}
