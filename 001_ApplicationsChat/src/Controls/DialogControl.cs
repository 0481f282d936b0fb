using System;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Models;
using Applications.Chat.Commands;
using DORSANIA.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Commands;

namespace Applications.Chat.Controls
{
    [DORSANIA.Attributes.ControlTemplateAttribute(
     @"
        <section class='{ClassName}'>
            <header class='HorizontalContainer DialogHeader'
                    onpointerdown='OnMouseDown'
                    onpointermove='OnMouseMove'
                    onpointerup='OnMouseUp'
                    onpointercancel='OnMouseUp'
                    >
                <div>
                    <ContentPresenter Content='{Header}' />
                </div>
                <div class='Spacer' />
                <div onclick='OnClose'>
                    <span>&#x2715;</span>
                </div>
            </header>
            <!-- buttons bar -->
            <div class='HorizontalContainer ButtonBar'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
            <!-- content -->
            <div>
                <ContentPresenter Content='{Content}' />
            </div>
        </section>
    ")]
    internal partial class DialogControl : InteractiveControl
    {
        /// <summary>
        /// Holds the container being dragged; null means no drag is in progress, and only one drag
        /// runs at a time.
        /// </summary>
        private HTMLElement _ismoving;
        /// <summary>
        /// Offset of the pointer from the container's top-left corner at drag start, kept so the
        /// container does not jump to the pointer.
        /// </summary>
        private double _shiftx;
        private double _shifty;

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            // register for elements state-change ..
            if (name == nameof(DataContext))
            {
                // Each assignment of a stateful model adds one handler; the same model assigned
                // again is subscribed again.
                InteractiveStatefulModel mmbr = DataContext as InteractiveStatefulModel;
                if (mmbr != null)
                {
                    mmbr.StateChanged += OnModelStateChanged;
                }
            }
        }

        /// <summary>
        /// The dialog model handles confirm and cancel first; only when it reports not done does
        /// the command go on to the base control.
        /// </summary>
        protected override Boolean ExecuteCommand(Object command, Object parameter)
        {
            Boolean done = false;
            DialogModel dialog = DataContext as DialogModel;
            if (dialog!= null)
            {
                if (command is DialogEffectuateUICommand)
                {
                    // The first command invoked by 'YES' button.
                    // The command should validate effectuate-process and proceed to
                    done = dialog.Effectuate();
                } else if (command is DialogCancelUICommand)
                {
                    // The first command that was invoked when 'NO' button was clicked..
                    // The command should validate cancellation-process and proceed to
                    done = dialog.Cancel();
                }
            }
            // go on ..
            if (!done)
            {
                done = base.ExecuteCommand(command, parameter);
            }
            return done;
        }

        /// <summary>
        /// Dialog can be moved outside of the main window
        /// by grabbing the header area and releasing it
        /// somewhere outside. This is useful for multiple
        /// concurent dialogs that act independently of each
        /// other.
        /// </summary>
        /// <param name="e"></param>
        protected void OnMouseDown(PointerEvent e)
        {
            // there can only be one move operation concurrently ..
            if (_ismoving == null)
            {
                // find the 'absolute' container
                var cnt = GetAbsoluteContainer();
                // With no DialogPresenterContainer ancestor the dialog cannot be dragged and the
                // event continues normally.
                if (cnt != null)
                {
                    // remember the element
                    _ismoving = cnt;
                    // remember the drag initial X/Y translation ..
                    var dndrect = _ismoving.getBoundingClientRect();
                    // Example: pointer at 300,200 and container at 250,180 give a shift of 50,20.
                    _shiftx = e.clientX - dndrect.left;
                    _shifty = e.clientY - dndrect.top;
                    // register on MouseMove ..
                    RTE.document.addEventListener<MouseEvent>("mousemove", OnMouseMove);
                    // Listening on the document keeps the drag going when the pointer leaves the
                    // header.
                    RTE.document.addEventListener<MouseEvent>("mouseup", OnMouseUp);
                    // prevent navigation ..
                    e.preventDefault();
                    // stop event chain
                    e.stopPropagation();
                }
            }
        }
        protected void OnMouseMove(MouseEvent e)
        {
            if (_ismoving!= null)
            {
                Trace("@OnMouseMove ...");
                // Uses page coordinates while the shift was taken from client coordinates; they
                // agree only when the page is not scrolled.
                _ismoving.style.left = (e.pageX - _shiftx).ToString() + "px";
                _ismoving.style.top = (e.pageY - _shifty).ToString() + "px";
            }
        }

        /// <summary>
        /// Find the first ancestor '.DialogPresenterContainer' that
        /// is a base for absolute layout placement.
        /// </summary>
        /// <returns></returns>
        private HTMLElement GetAbsoluteContainer()
        {
            // Walks up from the parent element; returns null when no ancestor has the class.
            HTMLElement found = null;
            for(
                HTMLElement parent = Parent as HTMLElement; 
                parent != null; 
                parent = parent.parentElement as HTMLElement
            )
            {
                // I understand that the following might look
                // as an unneccessary use of the parent constests,
                // but the reason it is so narrow is that the callee
                // is a InteractiveControl that could be on any spot
                // less then DialogControl, despite the control name
                // is 'Dialog control' the contract should be valid
                // for all controls (so to speak).
                if (parent.HasClassName("DialogPresenterContainer"))
                {
                    found = parent;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Ends the drag by clearing the element; the container keeps its last position.
        /// </summary>
        protected void OnMouseUp(MouseEvent e)
        {
            RTE.document.removeEventListener<MouseEvent>("mousemove", OnMouseMove);
            RTE.document.removeEventListener<MouseEvent>("mouseup", OnMouseUp);
            if (_ismoving != null)
            {
                Trace("@OnMouseUp ...");
                _ismoving = null;
            }
        }

        /// <summary>
        /// Closes the dialog whenever the model reaches a final state, whatever caused the change.
        /// </summary>
        private void OnModelStateChanged(Object sender, EventArgs e)
        {
            InteractiveStatefulModel dc = DataContext as InteractiveStatefulModel;
            if (dc != null)
            {
                if (dc.IsFinal)
                {
                    SendCommand(new DialogCloseCommand(), null);
                }
            }
        }

        /// <summary>
        /// Closes directly only when the model's cancel returns false; on true the dialog stays
        /// open from here.
        /// </summary>
        protected void OnClose()
        {
            InteractiveStatefulModel dc = DataContext as InteractiveStatefulModel;
            if (dc != null)
            {
                // see ListingControl.Header ...
                if (!dc.Cancel())
                {
                    SendCommand(new DialogCloseCommand(), null);
                }
            }
        }
    }
}
