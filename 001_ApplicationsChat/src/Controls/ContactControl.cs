/*
 * Renders one contact as a clickable row with an icon and a display name, a short key part when
 * IsWildName holds, and optional action items. The contact comes from DataContext as a
 * ContactModel, or, when only UPN is set, it is looked up through ContactManager at render start.
 * An IContactCollectionContext found on an ancestor element decides whether a click navigates and
 * whether a remove action is offered. That context is resolved lazily and reset after each render,
 * so it matches where the control currently sits.
 */
using System;
using System.Collections.Generic;
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;

using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Interfaces;

using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Controls;
using QUASADEX.UI.Models.Abstract;

using Applications.Chat.Commands;
using Applications.Chat.Models;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Controls
{
    [ControlTemplate(@"
        <div class='{CssClass}' onclick='OnClick'>
            <span>
                <ContentPresenter Content='{Icon}' />
            </span>
            <span title='{UPN}' data-uri='{WorkspaceURI}'>
                <span class='ContactDisplayName'>
                    <ContentPresenter Content='{DisplayName}' />
                </span>
                <span isvisible='{IsWildName}' class='ContactWildPart'>
                    <span>/</span>
                    <span>
                        <ContentPresenter Content='{KeyID7}' />
                    </span>
                </span>
            </span>
            <span isvisible='{binding element=this,path=HasActions}'>
                <ItemsControl ItemsSource='{binding element=this,path=Actions}' />
            </span>
        </div>
    ")]
    [ControlTemplate("working", @"
        <div class='{CssClass}' onclick='OnClick'>
            <RotatingDotsControl />
        </div>
    ")]
    partial class ContactControl : InteractiveControl2
    {
        /// <summary>
        /// Reset at construction and after each render. The ancestor walk runs only on the first
        /// read of CollectionContext after a reset.
        /// </summary>
        private Lazy<IContactCollectionContext> _cc;
        protected IContactCollectionContext CollectionContext { get { return _cc.Value; } }

        /// <summary>
        /// The model whose RenderingRequested this control handles.
        /// </summary>
        private ContactModel _subscribed;

        /// <summary>
        /// Null when no action applies, so HasActions stays false and the template hides the
        /// actions span.
        /// </summary>
        [NotifyProperty]
        protected partial List<object> Actions { get; set; }

        [NotifyProperty]
        protected partial bool HasActions { get; private set; }

        [NotifyProperty]
        public partial string UPN { get; set; }

        public ContactControl()
        {
            // Creates the lazy holder up front, so CollectionContext never reads a null field,
            // even before the first render.
            this.InvalidateCollectionContext();
        }

        private void InvalidateCollectionContext()
        {
            _cc = new Lazy<IContactCollectionContext>(this.ValidateCollectionContext);
        }

        private IContactCollectionContext ValidateCollectionContext()
        {
            var p = this.Parent;
            IContactCollectionContext result = null;

            // Walks DOM ancestors starting at Parent. The first element whose associated Control
            // has a DataContext implementing the interface wins, and the result stays null if none
            // does.
            for (; p != null; p = p.parentElement)
            {
                {
                    Control c = DORSANIA.ControlManager.GetAssociatedControl(p) as Control;
                    IContactCollectionContext v;
                    if (c != null && (v = c.DataContext as IContactCollectionContext) != null)
                    {
                        result = v;
                        break;
                    }
                }
            }

            if (result != null)
                this.Trace("using context [" + result + "]");

            return result;
        }

        protected override void RenderBegin()
        {
            // When only a UPN was given, or the DataContext is some other object, the model is
            // fetched by UPN before the template renders.
            if (!(this.DataContext is ContactModel) && this.UPN != null)
            {
                this.Trace("trigger lookup " + this.UPN + " ...");
                this.DataContext = ContactManager.Instance.Lookup(this.UPN);
            }

            {
                var rc = this.DataContext as ContactModel;
                if (rc != null)
                {
                    this.Trace("R4832-11: template " + rc.UPN + ", " + rc.Template);
                    // Runs on every render start for whatever model is current, not just the first
                    // render.
                    rc.Initialize();
                }
            }

            base.RenderBegin();
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            // Cleared after rendering so the next read walks the tree the control now sits in.
            // UpdateActions right below performs that read.
            this.InvalidateCollectionContext();

            this.UpdateActions();
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            // A new UPN drops the current model and invalidates the control, so the next
            // RenderBegin looks up the contact for that UPN.
            if (name == nameof(this.UPN))
            {
                this.DataContext = null;
                this.Invalidate();
            }
            else if (name == nameof(this.DataContext))
            {
                this.Trace("DataContext := " + this.DataContext + " ...");
                var cm = this.DataContext as ContactModel;
                // The handler moves from the model set before to the new one, so a model holds a
                // single subscription and a dropped one no longer renders this control.
                if (_subscribed != null)
                {
                    _subscribed.RenderingRequested -= this.OnRenderingRequested;
                }
                _subscribed = cm;
                if (cm != null)
                {
                    cm.RenderingRequested += this.OnRenderingRequested;
                }
            }
        }

        protected override bool ExecuteCommand(object command, object parameter)
        {
            var cm = this.DataContext as ContactModel;
            if (cm != null)
            {
                var ca = command as ChatItemUICommand;
                // Stamps the displayed contact as UserContext on chat item commands that lack one,
                // so whoever handles the command knows which contact it concerns. A command
                // already carrying a context keeps it.
                if (ca != null && ca.UserContext == null)
                {
                    ca.UserContext = cm;
                }
            }
            return base.ExecuteCommand(command, parameter);
        }

        protected void OnClick()
        {
            var cm = this.DataContext as ContactModel;
            if (cm != null)
            {
                // With no collection context, or one whose ShouldNavigate is true, a click sends
                // navigation to the contact's workspace URI. A click without a ContactModel does
                // nothing.
                if (this.CollectionContext?.ShouldNavigate ?? true)
                {
                    this.Trace("navigate to contact ...");
                    this.SendCommand(new NavigateToDocumentUICommand { DocumentURI = cm.WorkspaceURI }, null);
                }
            }
        }

        private void UpdateActions()
        {
            List<object> result = null;

            {
                var context = this.CollectionContext;
                if (context != null)
                {
                    // Remove is the only action offered, and only when the context allows it.
                    // Otherwise result stays null and no actions are shown.
                    if (context.CanRemove)
                    {
                        result = result ?? new List<object>();
                        result.Add(ActionCommandManager.Translate("ContactRemove"));
                    }
                }
            }

            this.Actions = result;
            this.HasActions = result != null;
        }
    }
}
