/*
 * Dialog content for receiving a voucher transfer into one of the user's accounts; the transfer is
 * given as TransferText or as a FileName. When the control is attached, the dialog starts in
 * Editing if both are empty and otherwise goes straight to Loading, which sends
 * "voucher-receive-validate". A ReceiveStatus answer leads to Confirmation and fills TransferText
 * if it was null. Each change of Status rebuilds the account selector from the accounts in that
 * status and binds AccountURI to it. Effectuating from Confirmation sends
 * "voucher-receive-effectuate", and the ReceiveResult becomes Result.
 */
namespace Applications.Chat.Models
{
    using System;

    using CS2JS.Attributes;
    using DORSANIA;
    using DORSANIA.Model;

    using QUASADEX.UI;

    using Applications.Chat.Data;
    using Applications.Chat.Data.Wallet;

    using Applications.Chat.Models.Abstract;
    using CS2JS.JavaScript;

    internal partial class AccountReceiveModel : AccountActionModel
    {
        #region [T-ehll45jed929c5bngibggol08ac856] Constructor(s) ...

        public AccountReceiveModel()
        {
            this.Verbose = true;
            this.Header = new TextResourceModel("{CHAT.R.AccountReceive.Header}");

            // Creates the selector lazy here, so AccountSelector can be read right away. Status is
            // still null at this point, so this first selector gets no account list.
            this.InvalidateAccountSelector();
        }

        #endregion
        #region [T-4a19c068caec1464] "AccountSelector" { Lazy<> } (get) ...

        /// <summary>
        /// Gets an account-selector ("lookup" style listing model) that is used to first populate and then
        /// select an appropriate account-URI value that matches the importing request.
        /// </summary>
        public AccountSelectionModel AccountSelector
        {
            get { return _accountselector.Value; }
        }

        private void InvalidateAccountSelector()
        {
            // Replaces the lazy rather than the selector itself, so the next read builds a new
            // selector from the current Status. The property change tells bound views to read it
            // again.
            this._accountselector = new Lazy<AccountSelectionModel>(this.ValidateAccountSelector);
            this.TriggerPropertyChanged(nameof(this.AccountSelector));
        }

        private Lazy<AccountSelectionModel> _accountselector;

        private AccountSelectionModel ValidateAccountSelector()
        {
            var model = new AccountSelectionModel();

            model.IsEnabled = true;

            // With a Status, the selector receives its accounts and preselected AccountURI, and
            // this model's AccountURI is bound to the selector's. Without a Status, the selector
            // stays empty and no binding is made.
            if (this.Status != null)
            {
                model.Accounts = this.Status.Accounts;
                model.AccountURI = this.Status.AccountURI;

                BindingFactory.SetBinding(this, nameof(AccountURI), BindingFactory.CreateBinding(model, nameof(AccountSelectionModel.AccountURI)));
            }

            Trace($"M4598-12: using account selector [{model}] with [{this.Status}].");

            return model;
        }

        #endregion
        #region [T-309dd7835b9e9b48] "FileName" { string } ...

        [NotifyProperty]
        public partial string FileName
        {
            get;
            set;
        }

        #endregion
        #region [T-006cdee88b760706] "Status" { ReceiveStatus } ...

        [NotifyProperty]
        public partial ReceiveStatus Status
        {
            get;
            private set;
        }

        #endregion
        #region [T-5dd1acc857aa3138] "TransferText" { string } ...

        [NotifyProperty]
        public partial string TransferText
        {
            get;
            set;
        }

        #endregion
        #region [T-628de5d2be37c4b4] Validate ...

        private void Validate()
        {
            bool canEffectuate;

            // Editing requires a non-empty TransferText; Confirmation can always be effectuated;
            // all other states give false.
            if (this.State is ChatDialogContentModel.Editing)
            {
                canEffectuate = !TransferText.IsEmptyString();
            }
            else if (this.State is ChatDialogContentModel.Confirmation)
            {
                canEffectuate = true;
            }
            else
            {
                canEffectuate = false;
            }

            Trace($"@Validate => {canEffectuate}");

            if (canEffectuate != this.CanEffectuate)
            {
                this.CanEffectuate = canEffectuate;
            }
        }

        #endregion
        #region [T-aqm115bada52358897a9uuqajc81e] InteractiveStatefulModel.Context ...

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            if (snew is ChatDialogContentModel.Loading)
            {
                // Status is cleared on Loading, so OnResultComplete can tell whether a
                // ReceiveStatus arrived during this load.
                this.Status = null;
            }

            if (snew is ChatDialogContentModel.Editing)
            {
                // Only Editing shows the instruction text; every other state clears
                // LeadingSection.
                this.LeadingSection = new TextResourceModel("{CHAT.R.AccountReceive.Editing1}");
            }
            else
            {
                this.LeadingSection = null;
            }

            this.Validate();
        }

        protected override void OnControlAttached()
        {
            // Example: empty TransferText with a FileName goes to Loading so the file is
            // validated. Both empty opens Editing, and any TransferText goes straight to Loading.
            if (this.TransferText.IsEmptyString())
            {
                if (this.FileName.IsEmptyString())
                {
                    this.SetState(new ChatDialogContentModel.Editing());
                }
                else
                {
                    // Event (!):
                    this.SetState(new ChatDialogContentModel.Loading());
                }
            }
            else
            {
                // Event (!):
                this.SetState(new ChatDialogContentModel.Loading());
            }
        }

        protected override void OnPropertyChanged(string name)
        {
            // Default-handler (!):
            base.OnPropertyChanged(name);

            switch (name)
            {
                case nameof(this.TransferText):
                    this.Validate();
                    break;

                case nameof(this.Status):
                    // A new or cleared Status replaces the selector, so the selector is rebuilt
                    // from that Status.
                    this.InvalidateAccountSelector();
                    break;
            }
        }

        protected override void OnEnterLoading()
        {
            var w = new ChatWalletCommand();

            // Sends the text, the chosen account and the file name for validation; the reply is
            // read in OnResultReceived while in Loading.
            w.Action = "voucher-receive-validate";
            w.TransferText = this.TransferText;
            w.AccountURI = this.AccountURI;
            w.FileName = this.FileName;

            this.SendRequest(w);
        }

        protected override void OnEnterWriting()
        {
            var w = new ChatWalletCommand();

            // The effectuate request carries the text and the account but not the file name.
            // TransferText may have been filled from the validation result by then.
            w.Action = "voucher-receive-effectuate";
            w.TransferText = this.TransferText;
            w.AccountURI = this.AccountURI;

            this.SendRequest(w);
        }

        protected override void OnResultReceived(object result)
        {
            bool flag = false;

            if (this.State is ChatDialogContentModel.Loading)
            {
                if (result is ReceiveStatus status)
                {
                    this.Status = status;

                    // Text from the status is taken only when TransferText is null, so text that
                    // is already present is not overwritten here.
                    if (this.TransferText == null)
                    {
                        this.TransferText = status.TransferText;
                    }

                    flag = true;
                }
            }
            else if (this.State is ChatDialogContentModel.Writing writing && writing.Previous is ChatDialogContentModel.Confirmation)
            {
                // A ReceiveResult is taken only when Writing started from Confirmation. It becomes
                // Result and is not passed to the base.
                if (result is ReceiveResult vr)
                {
                    this.Result = vr;
                    flag = true;
                }
            }

            if (flag == false)
            {
                base.OnResultReceived(result);
            }
        }

        protected override void OnResultComplete()
        {
            // Maintenance-code (!):
            base.OnResultComplete();

            if (this.State is ChatDialogContentModel.Loading)
            {
                // Loading ends in Confirmation when a ReceiveStatus arrived, and otherwise goes
                // back to Editing.
                if (this.Status != null)
                {
                    this.SetState(new ChatDialogContentModel.Confirmation());
                }
                else
                {
                    this.SetState(new ChatDialogContentModel.Editing());
                }
            }
            else if (this.State is ChatDialogContentModel.Writing writing)
            {
                // Without an error, a write started from Editing goes to Completed and any other
                // write goes to Final. When Error is set, the state is left unchanged here.
                if (this.Error == null)
                {
                    if (writing.Previous is ChatDialogContentModel.Editing)
                    {
                        this.SetState(new ChatDialogContentModel.Completed());
                    }
                    else
                    {
                        // Event (x):
                        this.SetState(new Final());
                    }
                }
            }
        }

        /// <summary>
        /// External button event,
        /// </summary>
        protected override bool OnEffectuate()
        {
            bool flag;

            // Each state maps to one step: Editing with valid text goes to Loading, Confirmation
            // goes to Writing with itself as Previous, Failed goes back to Editing, and Completed
            // goes to Final. Any other state is left to the base.
            if (this.State is ChatDialogContentModel.Editing && this.CanEffectuate)
            {
                // Event (!):
                this.SetState(new ChatDialogContentModel.Loading());

                flag = true;
            }
            else if (this.State is ChatDialogContentModel.Confirmation confirmation && this.CanEffectuate)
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
            else if (this.State is ChatDialogContentModel.Completed)
            {
                // Event (x):
                this.SetState(new Final());

                flag = true;
            }
            else
            {
                flag = base.OnEffectuate();
            }

            return flag;
        }

        #endregion
    };
}
