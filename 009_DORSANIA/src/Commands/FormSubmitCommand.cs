using CS2JS;

using CS2JS.JavaScript.HTML;
using CS2JS.DotNet;

namespace DORSANIA.Commands
{
    /// <summary>
    /// Form commands inherit IsDisabled from CommonCommand.
    /// </summary>
    public class FormSubmitCommand : CommonCommand
    {
    } // class FormSubmitCommand

    public class FormCancelCommand : CommonCommand
    {
    } // class FormCancelCommand

    public class FormResetCommand : CommonCommand
    {
    } // class FormResetCommand
} // namespace DORSANIA.Commands
