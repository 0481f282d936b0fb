/*
 * Declares an abstract DialogUICommand base and five concrete subclasses, of which only
 * DialogPresenterInquireCommand adds a field.
 */
using CS2JS;

using CS2JS.DotNet;

using DORSANIA.Attributes;

using DORSANIA.Controls;
using DORSANIA.Controls.Dialog;

namespace DORSANIA.Commands
{
    public abstract class DialogUICommand : Command
    {
    }

    public class DialogCloseCommand : DialogUICommand
    {
    }
    public class DialogPresenterInquireCommand : DialogUICommand
    {
        /// <summary>
        /// A DialogPresenter that executes this command writes itself here and reports the command
        /// as handled.
        /// </summary>
        public DialogPresenter Presenter;
    }

    public class DialogEffectuateUICommand : DialogUICommand
    {
    }
    public class DialogAcceptUICommand : DialogUICommand
    {
    }
    public class DialogCancelUICommand : DialogUICommand
    {
    }

}
