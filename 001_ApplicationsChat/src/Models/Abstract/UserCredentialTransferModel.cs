/*
 * Base for dialogs that transfer user credentials. On first access it creates a repository
 * selector and binds its own Location to the selector's Location, so a choice made there flows
 * into this model. Each Location change runs Validate and raises a state change. This model keeps
 * no password field: GetPassword asks the attached credential control, and PasswordBlinding holds
 * only a same-length placeholder.
 */
using CS2JS.JavaScript;
using QUASADEX.Commands.Errors;
using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Model;
using Applications.Chat.Commands;
using Applications.Chat.Controls;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Data;
using System;

namespace Applications.Chat.Models.Abstract
{
    internal abstract partial class UserCredentialTransferModel : ChatDialogContentModel
    {
        private readonly Lazy<RepositorySelectionModel> _repositoryselector;

        public UserCredentialTransferModel()
        {
            Verbose = true;
            // Because construction is lazy, the binding exists only once RepositorySelector is
            // first read; until then Location stays unset.
            _repositoryselector = new Lazy<RepositorySelectionModel>(ValidateRepositorySelector);
        }

        [NotifyProperty]
        public partial string Location
        {
            get;
            private set;
        }

        public RepositorySelectionModel RepositorySelector
        {
            get
            {
                return _repositoryselector.Value;
            }
        }

        public SessionStatusModel SessionStatus
        {
            get
            {
                return ApplicationControl.Model.SessionStatus;
            }
        }

        /// <summary>
        /// A string of the same length as the password, using any character for blinding.
        /// </summary>
        [NotifyProperty]
        public partial string PasswordBlinding
        {
            get;
            set;
        }


        private RepositorySelectionModel ValidateRepositorySelector()
        {
            var m = new RepositorySelectionModel();
            BindingFactory.SetBinding(this, nameof(Location), BindingFactory.CreateBinding(m, nameof(m.Location)));
            return m;
        }

        virtual protected bool Validate()
        {
            // By default any state passes; subclasses override this to check their own inputs.
            return true;
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                case nameof(Location):
                    Validate();
                    TriggerStateChanged();
                    break;
            }
        }

        protected string GetPassword()
        {
            string r;
            var control = AttachedControl as UserCredentialTransferControl;
            if (control != null)
            {
                r = control.GetPassword();
            }
            else
            {
                // Null when no credential control is attached, so callers must handle a missing
                // password.
                r = null;
            }
            return r;
        }
    }
}
