/*
 * Renders a clickable span whose content is bound to Label and whose CSS class is bound to
 * EffectiveClassName. A click runs OnClick, which picks a command and sends it with
 * CommandParameter. EffectiveClassName is kept in step with IsEnabled by adding an enabled or
 * disabled suffix to ClassName. Subclasses only need to preset Label and Command.
 */
using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;

using QUASADEX.UI.Models.Abstract;
using System;

namespace QUASADEX.UI.Controls.Buttons
{
    [ControlTemplate(@"
        <span class='{binding element=this,path=EffectiveClassName}' onclick='OnClick'>
            <ContentPresenter Content='{binding element=this,path=Label}' />
        </span>
    ")]
    public partial class ActionButtonControl : DORSANIA.LayoutControl
    {
        public bool _wasenabled;

        [NotifyProperty]
        protected partial string ClassName { get; set; }
        [NotifyProperty]
        protected partial string EffectiveClassName { get; private set; }
        [NotifyProperty]
        public partial object Label { get; set; }

        public object Command { get; set; }
        public object CommandParameter { get; set; }
        public string CommandTypeReference { get; set; }

        public ActionButtonControl()
        {
            ClassName = nameof(ActionButtonControl);
            // Starts with no enabled/disabled suffix, since the suffix is only added once an
            // IsEnabled change arrives.
            EffectiveClassName = ClassName;
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            if (name == nameof(IsEnabled))
            {
                UpdateEnabledState();
            }
        }

        protected virtual void OnClick()
        {
            object command;

            // CommandTypeReference takes precedence over Command: the named type is looked up and
            // a new command instance is created on every click. When both are null, the click does
            // nothing.
            if (CommandTypeReference != null)
            {
                command = Activator.CreateInstance(CS2JS.JavaScript.Utility.FindType(CommandTypeReference));
            }
            else
            {
                command = Command;
            }

            if (command != null)
            {
                SendCommand(command, CommandParameter);
            }
        }

        private void UpdateEnabledState()
        {
            // For the default ClassName a disabled button gets the class "ActionButtonControl
            // ActionButtonDisabled".
            EffectiveClassName = ClassName + (IsEnabled ? " ActionButtonEnabled" : " ActionButtonDisabled");
        }
    }
}
