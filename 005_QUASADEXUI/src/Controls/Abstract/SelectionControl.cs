/*
 * Binds a SelectionModel, taken from DataContext, to a header, a search box and a drop-down list
 * built from the template, and passes user actions on to that model. Each row in the list is a
 * SelectionItemControl; clicking one sends a SelectionSelectedUICommand carrying the row's value,
 * and ExecuteCommand turns that command into model.SetSelection. Global mouse notifications, and
 * global Escape key-ups, collapse the list. Every change of DataContext to a SelectionModel
 * subscribes to its StateChanged event, so that the search box gets focus while the model is
 * selecting.
 */
using System;

using CS2JS;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Interfaces;

using RTE = CS2JS.JavaScript.RTE;

using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls.Buttons;

using AttributeTemplate = DORSANIA.Attributes.ControlTemplateAttribute;
using ItemTemplate = DORSANIA.Attributes.DataTemplateAttribute;

namespace QUASADEX.UI.Controls.Abstract
{
    [AttributeTemplate(@"
        <div class='.'>
            <div isvisible='{IsReady}'>
                <div class='HorizontalContainerNoWrap SelectionControlHeader'>
                    <div isvisible='{IsEnabled}' title='{MenuButtonTitle}'>
                        <span class='ActionsMenuButtonControl' onclick='OnSelect'>
                            <ContentPresenter Content='{MenuButtonResource}' />
                        </span>
                    </div>
                    <div isvisible='{IsNotSelecting}' onclick='OnSelectionClick'>
                        <ContentPresenter Content='{Selection}' />
                    </div>
                    <div isvisible='{IsSelecting}' onkeydown='OnKeyDown'>
                        <TextInputControl name='sarg' Text='{SearchArgument}' />
                    </div>
                </div>
            </div>
            <div>
                <ContentPresenter Content='{Error}' />
            </div>
            <div isvisible='{IsExpanded}' class='DropDownFrame'>
                <div class='DropDownTable' onclick='OnDropDownClick'>
                    <ItemsControl ElementClass='DropDownRow' ItemsSource='{SelectionSet}' />
                </div>
            </div>
        </div>
    ")]
    [ItemTemplate(typeof (SelectionItemModel), typeof (SelectionItemControl))]
    public partial class SelectionControl : InteractiveControl, INotificationReceiver
    {
        public SelectionControl()
        {
        }
        #region Message processing tools
        /// <summary>
        /// Commands are only handled here when DataContext is a SelectionModel. Clear and selected
        /// commands change the model. Navigation and ISelectionSuppressCommand commands are only
        /// logged as warnings and marked executed, so base never receives them. Any unmatched
        /// command, and every command when there is no model, goes to base.ExecuteCommand.
        /// </summary>
        protected override bool ExecuteCommand(Object command, Object parameter)
        {
            bool executed = false;

            SelectionModel model = DataContext as SelectionModel;

            if (model != null)
            {
                if (command is SelectionClearUICommand)
                {
                    model.ClearSelection();

                    executed = true;
                }
                else
                    if (command is SelectionSelectedUICommand)
                    {
                        model.SetSelection(parameter);

                        executed = true;
                    }
                    else
                        if (command is NavigationUICommand)
                        {
                            base.Warning("W4531-17: command [" + command + "] suppressed.");

                            executed = true;
                        }
                        else
                            if (command is ISelectionSuppressCommand)
                            {
                                base.Warning("W4596-12: command [" + command + "] suppressed.");

                                executed = true;
                            }
            }

            if (!executed)
                executed = base.ExecuteCommand(command, parameter);

            return executed;
        }
        protected override void OnPropertyChanged(String name)
        {
            base.OnPropertyChanged(name);

            // The handler is attached each time DataContext is set to a SelectionModel, so a model
            // assigned twice is subscribed twice.
            if (name == "DataContext")
            {
                var model = DataContext as SelectionModel;

                if (model != null)
                    model.StateChanged += OnModelStateChanged;
            }
        }
        #endregion
        #region INotificationReceiver
        /// <summary>
        /// Any GlobalMouseEventNotification collapses the list, and so does a
        /// GlobalKeyUpEventNotification whose code is "Escape". Other notifications and other keys
        /// are ignored, as is everything when there is no model.
        /// </summary>
        public void ReceiveNotification(Object notification, Object parameter)
        {
            var model = DataContext as SelectionModel;

            if (model != null)
            {
                if (notification is GlobalMouseEventNotification)
                {
                    model.Collapse();
                }
                else
                {
                    var knotification = notification as GlobalKeyUpEventNotification;

                    if (knotification != null)
                    {
                        switch (knotification.Event.code)
                        {
                            case "Escape": model.Collapse(); break;
                        }
                    }
                }
            }
        }
        #endregion
        #region Event handlers
        protected void OnSelect(MouseEvent e)
        {
            var model = DataContext as SelectionModel;

            if (model != null)
            {
                // The click is stopped and its default cancelled only when the model's OnSelect
                // reports that it handled it.
                if (model.OnSelect())
                {
                    e.stopPropagation();
                    e.preventDefault();
                }
            }
        }
        protected void OnKeyDown(KeyboardEvent e)
        {
            bool handled = false;

            Trace("@OnKeyDown: " + e.key + " ...");

            var model = DataContext as SelectionModel;

            if (model != null)
            {
                // Only Escape and Enter are forwarded to the model. For any other key, or without
                // a model, handled stays false and the event goes on unchanged.
                switch (e.key)
                {
                    case "Escape":
                        handled = model.OnEscape();
                        break;
                    case "Enter":
                        handled = model.OnEnter();
                        break;
                }
            }

            if (handled)
            {
                e.stopPropagation();
                e.preventDefault();
            }
        }
        void OnModelStateChanged(Object sender, EventArgs e)
        {
            SelectionModel model = DataContext as SelectionModel;

            if (model != null)
                if (model.IsSelecting)
                    // If model is selecting => the search input element should get focus ...
                    if (Parent.IsInVisualTree())
                        FocusManager.SetFocus(TryGetControl("sarg"));
        }
        /// <summary>
        /// Starts from the element under the click point, not the event target, and walks up
        /// through its parents. Each associated control is offered to OnTableItemClick until one
        /// returns true. The walk ends after this control itself has been offered, or when
        /// parentElement runs out.
        /// </summary>
        protected virtual void OnDropDownClick(MouseEvent e)
        {
            Element el = RTE.document.elementFromPoint(e.clientX, e.clientY);

            Trace("M4813-05: @OnDropDownClick:\n" + Utility.GetDOMPath(el));

            while (el != null)
            {
                var control = ControlManager.GetAssociatedControl(el);

                if (control != null)
                    if (OnTableItemClick(control))
                        return;

                el = el.parentElement;

                if (control == this)
                    break;
            }
        }
        /// <summary>
        /// Returning false lets the walk in OnDropDownClick go on. Subclasses override this to
        /// claim a click on a row.
        /// </summary>
        protected virtual bool OnTableItemClick(Object control)
        {
            return false;
        }
        protected virtual void OnSelectionClick()
        {
            SelectionModel model = DataContext as SelectionModel;

            if (model != null)
                model.OnSelectionClick();
        }
        #endregion
    }

    [AttributeTemplate(@"
        <div class='.' onclick='OnClick'>
            <ContentPresenter Content='{Value}' />
        </div>
    ")]
    public partial class SelectionItemControl : LayoutControl
    {
        /// <summary>
        /// The command is sent only when a SelectionItemModel is bound. Default and propagation are
        /// cancelled in every case, so the click does not also reach the drop-down table's
        /// OnDropDownClick.
        /// </summary>
        protected void OnClick(MouseEvent e)
        {
            SelectionItemModel model = DataContext as SelectionItemModel;

            if (model != null)
                SendCommand(new SelectionSelectedUICommand(), model.Value);

            e.preventDefault();
            e.stopPropagation();
        }
    }
}
