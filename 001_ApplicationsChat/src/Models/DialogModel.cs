/*
 * Wraps a content model in a dialog with OK and Cancel buttons and forwards dialog commands to it.
 * The constructor takes the header from the content when it is an InteractiveModel and builds the
 * action list lazily from the two buttons. OK and Cancel call Effectuate and Cancel on the
 * content. Once a stateful content is assigned, its state changes keep the OK button's enabled
 * state in line with its CanEffectuate. Reaching a final state moves the dialog to Final unless
 * OnContentModelCompleted handles it.
 */
using System;
using Applications.Chat.Controls;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using System.Collections.Generic;
using DORSANIA.Model;
using QUASADEX.Commands.Workspace;

namespace Applications.Chat.Models
{
    partial class DialogModel : InteractiveStatefulModel
    {
        [NotifyProperty]
        public partial string ClassName { get; private set; }

        [NotifyProperty]
        public partial object Content { get; set; }
        /// <summary>
        /// The list is built on first read and rebuilt only after InvalidateActions creates a new
        /// Lazy.
        /// </summary>
        [NotifyProperty]
        public IEnumerable<object> Actions => _actions.Value;
        public ActionCommandButton AcceptButton { get; }
        public ActionCommandButton CancelButton { get; }

        Lazy<List<object>> _actions;

        public DialogModel(object content)
        {
            this.Content = content;
            this.ClassName = "DialogControl4481";

            // OK starts disabled and is enabled only by a state change of the content that reports
            // CanEffectuate.
            this.AcceptButton = CreateOKButton(enabled: false);
            this.CancelButton = CreateCancelButton(enabled: true);

            this.PopulateHeader();
            this.InvalidateActions();
        }
        public static ActionCommandButton CreateOKButton(bool enabled = false)
        {
            return DialogModel.CreateDialogButton("{CHAT.R.Dialog.OK}", "DialogEffectuateUICommand", enabled);
        }
        public static ActionCommandButton CreateCancelButton(bool enabled = false)
        {
            return DialogModel.CreateDialogButton("{CHAT.R.Dialog.Cancel}", "DialogCancelUICommand", enabled);
        }
        public static ActionCommandButton CreateAcceptButton()
        {
            return DialogModel.CreateDialogButton("{DORSANIA.R.Button.Accept.Label}", "DialogAcceptUICommand", enabled: true);
        }
        /// <summary>
        /// The resource key becomes the descriptor's Header and the command name its Text.
        /// </summary>
        public static ActionCommandButton CreateDialogButton(string header, string command, bool enabled)
        {
            var cad = new ActionCommandDescriptor();
            cad.Header = header;
            cad.Text = command;

            var button = new ActionCommandButton();
            button.DataContext = cad;
            button.IsEnabled = enabled;

            return button;
        }
             
        private void InvalidateActions()
        {
            this._actions = new Lazy<List<object>>(this.ValidateActions);
        }

        private List<object> ValidateActions()
        {
            var collection = new List<object>();

            collection.Add(this.AcceptButton);
            collection.Add(this.CancelButton);

            this.Trace($"M4528-09: validated {collection.Count} actions.");

            return collection;
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                case nameof(this.Content):
                    this.Trace($"M4587-14: dialog model showing [{this.Content}] ...");
                    // Each assignment of a stateful content subscribes this dialog to its
                    // StateChanged event.
                    if (this.Content is InteractiveStatefulModel ism)
                    {
                        ism.StateChanged += this.OnModelStateChanged;
                    }
                    break;
            }
        }
        protected override bool OnEffectuate()
        {
            bool success = false;
            if (this.Content is InteractiveModel model)
            {
                this.Trace($"@OnEffectuate to [{this.Content}] ...");
                success = model.Effectuate();
            }
            return success;
        }
        protected override bool OnCancel()
        {
            bool success = false;
            if (this.Content is InteractiveModel model)
            {
                success = model.Cancel();
            }
            this.Trace($"@OnCancel [{this.Content}] => {success}");
            return success;
        }
        /// <summary>
        /// Override to take over completion; returning true stops the dialog from moving to Final
        /// by itself.
        /// </summary>
        protected virtual bool OnContentModelCompleted(InteractiveStatefulModel content)
        {
            return false;
        }
        private void PopulateHeader()
        {
            if (this.Content is InteractiveModel im)
            {
                this.Header = im.Header;
            }
            else
            {
                // Content that is not an InteractiveModel gets a fixed header text.
                this.Header = "R4349-01: DialogModel Header";
            }
        }
        private void OnModelStateChanged(object sender, EventArgs e)
        {
            if (this.Content is InteractiveStatefulModel ism)
            {
                if (ism.IsFinal)
                {
                    if (!this.OnContentModelCompleted(ism))
                    {
                        // Final is set only from Initial, so a dialog already in another state
                        // stays there.
                        if (this.State is Initial)
                        {
                            this.SetState(new Final());
                        }
                    }
                }
                else
                {
                    this.AcceptButton.IsEnabled = ism.CanEffectuate;
                }
            }
        }
    }
}
