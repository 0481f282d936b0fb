/*
 * Shows one wallet account, identified by AccountURI, as a detail view with two tabs: the
 * account's transaction history and the record's property body. Loading sends an "account-status"
 * wallet command. An AccountInfo result is stored in Info, which then sets the Actions list
 * through ActionCommandManager and becomes the LeadingSection once the model is in Editing.
 * Entering Loading clears Info, so Actions also return to null until the next result arrives. A
 * change notification for the "/@/accounts" URI triggers Refresh. AccountURI should be set before
 * TabHeader or HistoryListing is first read, because the history listing copies it only once, when
 * it is built.
 */
namespace Applications.Chat.Models
{
    using System;
    using System.Collections.Generic;

    using CS2JS.Attributes;
    using DORSANIA;
    using DORSANIA.Model;
    using DORSANIA.Interfaces;
    using QUASADEX.Commands.Database;
    using QUASADEX.UI.Models.Abstract;

    using Applications.Chat.Data;
    using Applications.Chat.Data.Wallet;
    using Applications.Chat.Models.Abstract;

    internal partial class AccountDetailModel : PropertiesModel, INotificationReceiver
    {
        #region [T-7e9af507c0669ede] Constructor(s) ...

        public AccountDetailModel()
        {
            this.Header = new TextResourceModel("{CHAT.R.AccountDetail.Header}");

            // The tab header and the history listing are built on first access, not here. An
            // AccountURI assigned after construction still reaches the history listing, as long as
            // it is set before either property is read.
            _tabheader = new Lazy<TabHeaderModel>(this.ValidateTabHeader);
            _historylisting = new Lazy<AccountHistoryListingModel>(this.ValidateHistoryListing);
        }

        #endregion

        #region [T-54ec6d5e05aa2772] "AccountURI" { string ident.key } ...

        [NotifyProperty]
        public partial string AccountURI
        {
            get;
            set;
        }

        protected override bool HasInstanceKey
        {
            // A key exists as soon as AccountURI is non-null; an empty string still counts as a
            // key here.
            get { return this.AccountURI != null; }
        }

        #endregion

        #region [T-17ca1b81244f3c1b] "Actions" { List<object> } (get) ...

        [NotifyProperty]
        public partial List<Object> Actions
        {
            get;
            private set;
        }

        #endregion

        #region [T-75f58fc44baa89c5] "Info" { AccountInfo } ...

        [NotifyProperty]
        public partial AccountInfo Info
        {
            get;
            private set;
        }

        #endregion

        #region [T-51d94dae3edfce03] "HistoryListing" { model } ...

        protected AccountHistoryListingModel HistoryListing
        {
            // Reading this property builds the listing on first use; the TabHeader factory also
            // reads it, so building the tabs creates the listing as well.
            get { return _historylisting.Value; }
        }

        private readonly Lazy<AccountHistoryListingModel> _historylisting;

        private AccountHistoryListingModel ValidateHistoryListing()
        {
            // AccountURI is copied once, when the listing is created. No binding is set up, so a
            // later change to this model's AccountURI does not reach the listing.
            return new AccountHistoryListingModel { AccountURI = this.AccountURI };
        }

        #endregion

        #region [T-8ed851a04fa0f370] "LeadingSection" { object } ...

        [NotifyProperty]
        public partial Object LeadingSection
        {
            get;
            private set;
        }

        #endregion

        #region [T-a683505fd78bd9e6] TabHeader ...

        public TabHeaderModel TabHeader
        {
            get { return _tabheader.Value; }
        }

        #region [.private.] ...

        private readonly Lazy<TabHeaderModel> _tabheader;

        private TabHeaderModel ValidateTabHeader()
        {
            // Builds the tabs in a fixed order, History then Properties, and preselects History by
            // its Tag. The Tag strings must match SelectedTag for that preselection to work.
            var tabheader = new TabHeaderModel();

            TabItemModel tabitem;

            tabitem = new TabItemModel();
            tabitem.Tag = "History";
            tabitem.Header = new TextResourceModel("{CHAT.R.Account.History.TabHeader}");
            tabitem.Content = this.HistoryListing;
            tabheader.Items.Add(tabitem);

            tabitem = new TabItemModel();
            tabitem.Tag = "Properties";
            tabitem.Header = new TextResourceModel("{CHAT.R.Account.Properties.TabHeader}");
            // The Properties tab reuses the base model's Body as its content.
            tabitem.Content = this.Body;
            tabheader.Items.Add(tabitem);

            tabheader.SelectedTag = "History";

            return tabheader;
        }

        #endregion

        #endregion

        #region [T-9245c54a1a63a84c] DetailModel.Context ...

        protected override Type RecordType
        {
            // AccountInfo is also the type that OnResultLoad picks out of incoming results.
            get { return typeof(AccountInfo); }
        }

        protected override object CreateLoadCommand()
        {
            var accountcommand = new ChatWalletCommand();

            accountcommand.Action = "account-status";
            // A null AccountURI is passed on in the command unchanged.
            accountcommand.AccountURI = this.AccountURI;

            return accountcommand;
        }

        protected override object CreateSaveCommand(bool creating)
        {
            throw new NotImplementedException();
        }

        protected override bool OnResultLoad(object argument)
        {
            bool flag;
            // An AccountInfo is stored in Info before it is handed to SetRecordReceived, so
            // OnPropertyChanged has already rebuilt Actions by then. Any other result goes to the
            // base handler unchanged.
            if (argument is AccountInfo info)
            {
                this.Info = info;
                flag = this.SetRecordReceived(argument);
            }
            else
            {
                flag = base.OnResultLoad(argument);
            }

            return flag;
        }

        protected override bool ShouldRenderColumn(ColumnDescriptor c)
        {
            // A column is shown only if the base allows it and it is also marked visible by
            // default.
            return base.ShouldRenderColumn(c) && c.IsVisibleByDefault;
        }

        #endregion

        #region [T-cde8590b6dfdc816] override EnterState() ...

        protected override void EnterState(StateBase snew)
        {
            // Base state handling runs first. For example, entering Loading sets both Info and
            // LeadingSection to null, and entering Editing shows the current Info as
            // LeadingSection.
            base.EnterState(snew);

            if (snew is DetailModel.Loading)
            {
                this.Info = null;
            }

            if (snew is DetailModel.Editing)
            {
                // LeadingSection mirrors Info only in Editing; every other state sets it to null.
                this.LeadingSection = this.Info;
            }
            else
            {
                this.LeadingSection = null;
            }
        }

        #endregion

        #region [T-1a18a08225d51d08] OnPropertyChanged ...

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case nameof(this.Info):
                    this.Trace($"{nameof(Info)} := {Info}");
                    
                    // A cleared Info also clears Actions, so no actions are offered while there is
                    // no account data.
                    if (this.Info == null)
                    {
                        this.Actions = null;
                    }
                    else
                    {
                        // Turns the action entries carried by the received AccountInfo into action
                        // objects.
                        this.Actions = ActionCommandManager.Translate(this.Info.Actions);
                    }
                    break;

                case nameof(this.Actions):
                    this.Trace($"{nameof(Actions)} := {Actions}");
                    break;
            }
        }

        #endregion

        #region [T-dd839aa4e074bd9d] INotificationReceiver ...

        void INotificationReceiver.ReceiveNotification(object notification, object parameter)
        {
            // Only a ChangeNotificationRecord whose URI is exactly "/@/accounts" triggers a
            // refresh; other notifications and other URIs are ignored.
            if (notification is ChangeNotificationRecord change)
            {
                if (change.URI == "/@/accounts")
                {
                    this.Refresh();
                }
            }
        }

        #endregion

        #region [T-80ffcb2a917df16f] override Model.ListingModel.Refresh() ...

        /// <summary>
        /// Performs a soft-refresh by reloading the entity body and the history listing.
        /// </summary>
        /// <returns>
        /// {bool} true if the reload was started, otherwise the result of the base refresh.
        /// </returns>
        public override bool Refresh()
        {
            // In Editing, the model switches back to Loading itself, which clears Info through
            // EnterState, and it also refreshes the history listing, creating that listing first
            // if it does not exist yet. In every other state the base refresh decides what
            // happens.
            if (this.State is DetailModel.Editing)
            {
                SetState(new DetailModel.Loading());

                this.HistoryListing.Refresh();

                // Event (x):
                return true;
            }
            else
            {
                return base.Refresh();
            }
        }

        #endregion
    };
}
