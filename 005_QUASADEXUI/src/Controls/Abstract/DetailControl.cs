/*
 * Routes dialog commands from the detail templates to the DetailModel set as data context.
 * Effectuate, Accept and Cancel commands each call the matching model method. A successful accept
 * or cancel then sends a NavigateBackUICommand. A command the model does not handle, or any
 * command when the data context is not a DetailModel, goes on to InteractiveControl. The named
 * templates (working, failed, completed) sit beside the default header-and-body layout.
 */
using QUASADEX.UI.Models.Abstract;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Controls;
using QUASADEX.UI.Controls.Buttons;

namespace QUASADEX.UI.Controls.Abstract
{
    [ControlTemplate("working", @"
        <section class='.'>
            <RotatingDotsControl />
        </section>
    ")]
    [ControlTemplate("failed", @"
        <section class='. DetailControlFailed'>
            <header>
                <ContentPresenter Content='{Header}' />
            </header>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
            <div class='HorizontalContainer'>
                <span>
                    <AcceptButtonControl />
                </span>
            </div>
        </section>
    ")]
    [ControlTemplate("completed", @"
        <section class='.'>
            <header>
                <ContentPresenter Content='{Header}' />
            </header>
            <div class='HorizontalContainer'>
                <span>
                    <AcceptButtonControl />
                </span>
            </div>
            <p>
                <ContentPresenter Content='{Indication}' />
            </p>
        </section>
    ")]

    [ControlTemplate(@"
        <section class='.'>
            <header>
                <ContentPresenter Content='{Header}' />
            </header>
            <div>
                <ContentPresenter Content='{Body}' />
            </div>
        </section>
    ")]
    public partial class DetailControl : InteractiveControl
    {
        protected override bool ExecuteCommand(object command, object parameter)
        {
            // eh records whether the command was consumed; it starts false so that unmatched
            // commands reach the base class.
            var eh = false;

            if (DataContext is DetailModel cm)
            {
                if (command is DialogEffectuateUICommand)
                {
                    eh = cm.Effectuate();
                }
                else if (command is DialogAcceptUICommand)
                {
                    // The assignment inside the condition both stores the model's result and gates
                    // navigation: the control navigates back only when Accept returns true, and
                    // otherwise eh stays false so the base class also sees the command.
                    if (eh = cm.Accept())
                    {
                        SendCommand(new NavigateBackUICommand());
                    }
                }
                else if (command is DialogCancelUICommand)
                {
                    if (eh = cm.Cancel())
                    {
                        SendCommand(new NavigateBackUICommand());
                    }
                }
            }
            // Runs for unmatched commands, for commands the model refused, and when the data
            // context is not a DetailModel.
            if (!eh)
            {
                eh = base.ExecuteCommand(command, parameter);
            }

            return eh;
        }
    }
}
