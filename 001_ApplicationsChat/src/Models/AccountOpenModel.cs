/*
 * Dialog content for opening a wallet account for a user and a voucher scheme under a label. It
 * starts with a "wallet-status" request in Loading and then moves to Editing, where UserName,
 * SchemeURI and AccountLabel must be filled in before the user can effectuate. Effectuating from
 * Editing sends "account-open", and the disposition of the returned AccountInfo leads to
 * ConfirmNewAccount for a missing account, Final for an active one, or a flow error otherwise.
 * Effectuating from ConfirmNewAccount sends "account-create"; a received AccountInfo then leads to
 * a Confirmation state that displays it. Validate recomputes CanEffectuate after every state
 * change and every edit of the three inputs.
 */
namespace Applications.Chat.Models
{
    using System;

    using CS2JS.Attributes;
    using DORSANIA;
    using DORSANIA.Model;
    using QUASADEX.Commands.Database.Parameters;

    using QUASADEX.UI;
    using QUASADEX.UI.Models;
    using QUASADEX.UI.Models.Abstract;

    using Applications.Chat.Data;
    using Applications.Chat.Data.Wallet;

    using Applications.Chat.Models.Abstract;
    using Applications.Chat.Controls;
    using CS2JS.JavaScript;

    internal partial class AccountOpenModel : ChatDialogContentModel
    {
        #region [T-40d118d50a0be225] Constructor(s) ...

        public AccountOpenModel()
        {
            this.Verbose = true;
            this.Header = new TextResourceModel("{CHAT.R.AccountOpen.Header}");

            this._userselector = new Lazy<ContactSelectionModel>(this.ValidateUser);
            this._schemeselector = new Lazy<VoucherSchemeSelectionModel>(this.ValidateSchemeSelector);

            // The user defaults to the session owner's UPN, or null when there is no owner. With
            // an owner present, the three defaults already satisfy Validate in Editing.
            this.UserName = ApplicationControl.Model.SessionStatus.Owner?.UPN;
            this.SchemeURI = "voucher-scheme.example";

            this.AccountLabel = "MY";
        }

        #endregion

        #region [T-92eda1e8f186ec02] UserName ...

        [NotifyProperty]
        public partial String UserName
        {
            get;
            set;
        }

        public ContactSelectionModel UserSelector
        {
            get { return this._userselector.Value; }
        }

        private readonly Lazy<ContactSelectionModel> _userselector;

        private ContactSelectionModel ValidateUser()
        {
            var value = new ContactSelectionModel();

            // The selector starts from the current UserName, and the binding then ties this
            // model's UserName to the selector's UPN.
            value.UPN = this.UserName;
                
            BindingFactory.SetBinding(this, nameof(UserName), BindingFactory.CreateBinding(value, nameof(ContactSelectionModel.UPN)));

            return value;
        }
        
        #endregion

        #region [T-873d41fad4817d9e] SchemeURI ...

        /// <summary>
        /// (string) URI of the scheme.
        /// </summary>
        [NotifyProperty]
        public partial string SchemeURI
        {
            get;
            set;
        }

        public VoucherSchemeSelectionModel SchemeSelector
        {
            get { return this._schemeselector.Value; }
        }

        private readonly Lazy<VoucherSchemeSelectionModel> _schemeselector;

        private VoucherSchemeSelectionModel ValidateSchemeSelector()
        {
            var value = new VoucherSchemeSelectionModel();

            // The selector starts from the current SchemeURI, and the binding then ties this
            // model's SchemeURI to the selector's SchemeURI.
            value.SchemeURI = this.SchemeURI;

            BindingFactory.SetBinding(this, nameof(SchemeURI), BindingFactory.CreateBinding(value, nameof(VoucherSchemeSelectionModel.SchemeURI)));

            return value;
        }

        #endregion

        #region [T-7487a73ad231fde0] "AccountLabel" { string } ...

        [NotifyProperty]
        public partial string AccountLabel
        {
            get;
            set;
        }

        #endregion

        #region [T-ddeba8914a1a18d6] "Status" { WalletStatusResult } (get) ...

        [NotifyProperty]
        public partial WalletStatusResult Status
        {
            get;
            private set;
        }

        #endregion

        #region [T-60b2130f6023e7bc] "Info" { AccountInfo } ...

        [NotifyProperty]
        public partial AccountInfo Info
        {
            get;
            private set;
        }

        #endregion

        // --------------------------

        #region [T-07585c9866062c18] InteractiveStatefulState.Context ...

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // Writing clears Info, so OnResultComplete only sees an AccountInfo received during
            // this write. Confirmation shows that info together with a note that the account did
            // not exist before.
            if (snew is ChatDialogContentModel.Writing)
            {
                this.Info = null;
            }
            else if (snew is ChatDialogContentModel.Confirmation)
            {
                this.LeadingSection = new TextResourceModel("{CHAT.R.AccountOpen.NotExistingNote}");
                this.Result = new RecordViewModel(this.Info);
            }

            // Validate runs after every state change because CanEffectuate depends on the state as
            // well as on the inputs.
            this.Validate();
        }

        #endregion
        #region [T-0eed9942ddf63b77] PropertyChanged ...
        
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                // Each of the three inputs re-runs Validate, so CanEffectuate follows edits made
                // in Editing.
                case nameof(this.UserName):
                    this.Trace($"{nameof(UserName)} := {UserName}");
                    this.Validate();
                    break;

                case nameof(this.SchemeURI):
                    this.Trace($"{nameof(SchemeURI)} := {SchemeURI}");
                    this.Validate();
                    break;

                case nameof(this.AccountLabel):
                    this.Trace($"{nameof(AccountLabel)} := {AccountLabel}");
                    this.Validate();
                    break;
            }
        }

        #endregion
        #region [T-7b9086a22084d569] InteractiveStatefulModel.Context ...

        /// <summary>
        /// Confirmation subtype used to ask before a missing account is created. OnEnterWriting and
        /// OnResultComplete tell a create from an open by checking whether the Previous state of
        /// Writing is this type.
        /// </summary>
        private class ConfirmNewAccount : ChatDialogContentModel.Confirmation { }

        protected override void OnEnterLoading()
        {
            // The WalletStatusResult that answers this request is kept in Status by
            // OnResultReceived.
            this.SendRequest(new ChatWalletCommand { Action = "wallet-status" });
        }

        protected override void OnEnterWriting()
        {
            // The request is chosen by the state Writing was entered from: Editing sends
            // account-open and ConfirmNewAccount sends account-create, both with the same three
            // inputs.
            if (this.State is ChatDialogContentModel.Writing writing)
            {
                if (writing.Previous is ChatDialogContentModel.Editing)
                {
                    this.SendRequest(new ChatWalletCommand { Action = "account-open", UserName = UserName, SchemeURI = SchemeURI, AccountLabel = AccountLabel });
                }
                else if (writing.Previous is AccountOpenModel.ConfirmNewAccount)
                {
                    this.SendRequest(new ChatWalletCommand { Action = "account-create", UserName = UserName, SchemeURI = SchemeURI, AccountLabel = AccountLabel });
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        protected override void OnResultReceived(object result)
        {
            bool flag = false;

            // In Loading, a WalletStatusResult is kept in Status and not passed to the base. In
            // Writing, an AccountInfo is kept in Info but still passed to the base. All other
            // results go only to the base.
            if (this.State is ChatDialogContentModel.Loading)
            {
                if (result is WalletStatusResult sr)
                {
                    this.Status = sr;

                    flag = true;
                }
            }
            else if (this.State is ChatDialogContentModel.Writing)
            {
                if (result is AccountInfo info)
                {
                    this.Info = info;
                }
            }

            if (flag == false)
            {
                base.OnResultReceived(result);
            }
        }

        protected override void OnResultComplete()
        {
            // The base completion runs first; the next state is then chosen from the current state
            // and the Previous state recorded in Writing.
            base.OnResultComplete();

            if (this.State is ChatDialogContentModel.Loading)
            {
                this.SetState(new ChatDialogContentModel.Editing());
            }
            else if (this.State is ChatDialogContentModel.Writing writing)
            {
                if (writing.Previous is ChatDialogContentModel.Editing)
                {
                    // Example flow: account-open returns Disposition NotExisting, so the model
                    // moves to ConfirmNewAccount. The user effectuates, Writing sends
                    // account-create, an AccountInfo arrives, and Confirmation shows it.
                    if (this.Info != null)
                    {
                        switch (this.Info.Disposition)
                        {
                            case AccountDisposition.NotExisting:
                                this.SetState(new ConfirmNewAccount());
                                break;

                            case AccountDisposition.Active:
                                this.SetState(new Final());
                                break;

                            // Any other disposition, or a missing AccountInfo, ends in Failed
                            // through SetFlowError, with a message that names the case.
                            default:
                                this.SetFlowError("E4590-22: account not managable in current state.");
                                break;
                        }
                    }
                    else
                    {
                        this.SetFlowError("E4590-21: account info was not received.");
                    }
                }
                else if (writing.Previous is AccountOpenModel.ConfirmNewAccount)
                {
                    if (this.Info != null)
                    {
                        this.SetState(new ChatDialogContentModel.Confirmation());
                    }
                    else
                    {
                        this.SetFlowError("E4590-23: account info was not received.");
                    }
                }
                else
                {
                    // Event (x):
                    this.SetState(new Final());
                }
            }
        }

        private void SetFlowError(string message)
        {
            // Error is set before the switch to Failed, so it is already in place while Failed is
            // entered.
            this.Error = new UIErrorInfo(message);
            this.SetState(new ChatDialogContentModel.Failed());
        }

        #endregion
        #region [T-a3d1730bc194b4a8] override OnEffectuate() ...

        protected override bool OnEffectuate()
        {
            bool flag;

            // Editing also requires CanEffectuate, while ConfirmNewAccount and Failed do not check
            // it here. Writing receives the current state as Previous, which OnEnterWriting and
            // OnResultComplete read later.
            if (this.State is ChatDialogContentModel.Editing editing && this.CanEffectuate)
            {
                // Event (!):
                this.SetState(new ChatDialogContentModel.Writing(editing));

                flag = true;
            }
            else if (this.State is AccountOpenModel.ConfirmNewAccount confirmation)
            {
                // Event (!):
                this.SetState(new ChatDialogContentModel.Writing(confirmation));

                flag = true;
            }
            else if (this.State is ChatDialogContentModel.Failed)
            {
                // Event (!):
                this.SetState(new ChatDialogContentModel.Editing());

                flag = true;
            }
            else
            {
                flag = base.OnEffectuate();
            }

            return flag;
        }

        #endregion
        #region [T-c968767414b5f166] Validate ...

        private void Validate()
        {
            bool canEffectuate = false;

            // Only Editing checks the inputs: UserName and SchemeURI must be non-null and
            // AccountLabel must not be empty according to IsEmptyString. Failed and
            // ConfirmNewAccount can always be effectuated; every other state, including the plain
            // Confirmation, gives false.
            if (this.State is ChatDialogContentModel.Editing)
            {
                canEffectuate = (this.UserName != null) && (this.SchemeURI != null) && (!this.AccountLabel.IsEmptyString());
            }
            else if (this.State is ChatDialogContentModel.Failed)
            {
                canEffectuate = true;
            }
            else if (this.State is AccountOpenModel.ConfirmNewAccount)
            {
                canEffectuate = true;
            }

            if (canEffectuate != this.CanEffectuate)
            {
                this.CanEffectuate = canEffectuate;
            }
        }

        #endregion
    }
}
