/*
 * Adds to Command a partial IsDisabled property tagged [NotifyProperty], and declares the class
 * abstract and an ICommand implementation.
 */
using CS2JS;
using CS2JS.Attributes;
using CS2JS.DotNet;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Commands
{
    public abstract partial class CommonCommand : Command, ICommand
    {
        [NotifyProperty]
        public partial bool IsDisabled { get; set; }
    }

}
