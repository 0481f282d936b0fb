/*
 * Shows its DataContext as a dialog layer. On Render it scrolls the page to the top and appends a
 * DialogPresenterFrame div to its host, with a DialogPresenterContainer div inside. A
 * ContentPresenter for the DataContext is hosted in that inner div. ExecuteCommand handles
 * DialogCloseCommand by emptying the host and raising Closed, and handles
 * DialogPresenterInquireCommand by storing itself in the command. Other commands go to the base
 * class.
 */
using System;
using CS2JS;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using DORSANIA;
using DORSANIA.Styles;
using DORSANIA.Attributes;
using DORSANIA.Extensions;
using DORSANIA.Commands;

using DORSANIA.Controls;
using CS2JS.Attributes;

namespace DORSANIA.Controls.Dialog
{
    public class DialogPresenter : Control
    {
        private Element _dchild;

        public event EventHandler Closed;

        public DialogPresenter()
        {
        }
        protected override void Render()
        {
            // Any exception during rendering is logged as warning W4438-04 rather than rethrown.
            // Elements appended before the failure stay in the DOM.
            try
            {
                AssociateWithParent();
                /**
                 * Выглядит полезным, если форма большая, чтобы не видеть половинок или четвертинок
                 * вышерасположенных строк, но есть сомнения уместности поведения
                 */
                try
                {
                    // A failure of the scroll alone is caught here, so the dialog still renders
                    // without it.
                    RTE.document.body.scroll(0,0);
                }
                catch(Exception exx)
                {
                    Warning("W4419-14: scroll failed: "+exx);
                }
                var d = this.Parent.ownerDocument;

                var c = (HTMLElement)d.createElement ("div");
                      c.setAttribute ("class", "DialogPresenterFrame");
                var nestedCount = IsDialogContext();

                this.Parent.appendChild (c);
                var e = d.createElement ("div");
                    e.setAttribute ("class", "DialogPresenterContainer");
                c.appendChild (e);

                Trace ("present ["+DataContext+"] into "+e.GetDOMPath()+" ...");

                // Content is assigned before Parent, so the presenter already has its content when
                // it is attached to the inner container.
                var control = new ContentPresenter();
                    control.Content = DataContext;
                    control.Parent = e;
            }
            catch(Exception exx)
            {
                Warning("W4438-04: dialog presenter rendering failed: "+exx);
            }
        }

        protected override bool ExecuteCommand(object command, object parameter)
        {
            this.Trace ("execute ["+command+"] ...");
            var result = false;

            if( command is DialogCloseCommand )
            {
                // The host is emptied before Closed fires, so Closed handlers run after the
                // dialog's DOM is gone.
                this.Parent.clearNode();
                result = TriggerClosed();
            }
            else if(command is DialogPresenterInquireCommand)
            {
                var cmd = ((DialogPresenterInquireCommand)command);
                // The presenter answers the inquiry by writing itself into the command and
                // reporting it as handled.
                cmd.Presenter = this;

                result = true;
            }
            else
                result = base.ExecuteCommand (command, parameter);

            return result;
        }

        /// <summary>
        /// Returns false when nobody has subscribed to Closed. In that case the close command
        /// reports as unhandled even though the host was already cleared.
        /// </summary>
        private bool TriggerClosed()
        {
            if(Closed!=null)
            {
                Closed (this,null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks from the host's parent up to the root and counts ancestors whose associated
        /// control is a DialogPresenter. The host element itself is not checked. For example, a
        /// presenter nested in one other dialog returns 1, and a top-level one returns 0.
        /// </summary>
        protected int IsDialogContext()
        {
            var parent = this.Parent.parentElement;
            var result = 0;

            while(parent!=null)
            {
                var c = ControlManager.GetAssociatedControl (parent);
                if(c is DialogPresenter)
                {
                    result ++;
                }
                parent = parent.parentElement;
            }

            return result;
        }

        /**
         * Создает допонительный контейнер для случая, когда требуется использовать прямые манипуляции с DOM
         */
        public Element GetDialogContainer()
        {
            // The div is created and appended on the first call only; later calls return the same
            // cached element.
            if(_dchild==null)
            {
                _dchild = RTE.document.createElement ("div");
                this.Parent.appendChild (_dchild);
            }
            return _dchild;
        }
    }
}
