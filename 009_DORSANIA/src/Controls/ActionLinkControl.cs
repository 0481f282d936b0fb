/*
 * Renders a clickable span whose content and tooltip come from bound properties. When clicked, it
 * routes a command upward from its parent element. The command is either assigned directly or
 * created from CommandTypeName the first time Command is read, and that instance is then cached. A
 * CSS class taken from ClassName is kept on the container span: it is applied once rendering
 * completes and swapped again whenever ClassName changes.
 */
using System;

using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;
using DORSANIA.Commands;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <span name='container' class='.' onclick='OnClick' title='{binding element=this,path=Title}'>
            <ContentPresenter EnableResources='1' Content='{binding element=this,path=Content}' />
        </span>
    ")]
    public partial class ActionLinkControl : LayoutControl
    {
        private string _currentclassname;

        [NotifyProperty]
        public partial object Content { get; set; }
        [NotifyProperty]
        public partial string CommandTypeName { get; set; }
        [NotifyProperty]
        public partial object CommandParameter { get; set; }
        [NotifyProperty]
        public partial string ClassName { get; set; }
        [NotifyProperty]
        public partial string Title { get; set; }

        /// <summary>
        /// Reading Command may construct the command, so even the null check and trace in OnClick
        /// can trigger its creation.
        /// </summary>
        public Command Command { get { return ValidateCommand();  } set { _command = value; } }
        private Command _command;

        public ActionLinkControl()
        {
        }
        /// <summary>
        /// Creates a command only when none is cached and a type name is set. After creation, later
        /// changes to CommandTypeName have no effect. A null CommandTypeName leaves Command null.
        /// </summary>
        private Command ValidateCommand()
        {
            if (_command == null)
            {
                if ( CommandTypeName != null)
                {
                    Type t = Utility.FindType(CommandTypeName);
                    _command = (Command)Activator.CreateInstance(t);
                }
            }
            return _command;
        }

        protected void OnClick(Event e)
        {
            Trace("onclick ...");
            // Keeps the click from bubbling to enclosing elements and from running the browser's
            // default action.
            e.stopPropagation();
            e.preventDefault();
            if ( Command != null)
            {
                Trace("send [" + Command + "] parameter [" + CommandParameter + "] ..." );
                // Routing starts at Parent rather than at the span itself.
                CommandManager.SendRoutedCommand(Parent, Command, CommandParameter);
            }
            else
            {
                Trace("command not set.");
            }
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            UpdateClassName();
        }
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            if (name == "ClassName")
            {
                UpdateClassName();
            }
        }
        /// <summary>
        /// _currentclassname remembers the class this control added, so only that class is removed
        /// and other classes on the span stay. Example: with ClassName "a" then "b", "a" is removed
        /// and "b" is set. A later empty ClassName removes "b" and adds nothing. Before the
        /// container exists this does nothing, which is why RenderComplete calls it.
        /// </summary>
        private void UpdateClassName()
        {
            HTMLElement container = (HTMLElement) TryGetElement("container");
            if( container != null )
            {
                if(_currentclassname != null )
                {
                    container.RemoveClassName(_currentclassname);
                }
                _currentclassname = Utility.IsEmptyString(ClassName) ? null : ClassName;
                if(_currentclassname != null )
                {
                    container.SetClassName(ClassName);
                }
            }
        }
    }
}
