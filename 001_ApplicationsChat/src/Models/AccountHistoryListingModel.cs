/*
 * Lists the transaction history of one account as a paged table of AccountHistoryRecord rows with
 * an automatic grid. Each read sends an "account-history-listing" wallet command that carries
 * AccountURI and the pagination built here. When no sort key has been chosen, the newest
 * transactions come first.
 */
namespace Applications.Chat.Models
{
    using System;

    using CS2JS.Attributes;
    using DORSANIA;
    using DORSANIA.Model;
    using QUASADEX.Commands.Database.Parameters;

    using Applications.Chat.Data;
    using Applications.Chat.Data.Wallet;

    using Applications.Chat.Models.Abstract;

    internal partial class AccountHistoryListingModel : ChatListingModel
    {
        #region [T-4093f351cf889c68] ...

        [NotifyProperty]
        public partial string AccountURI
        {
            get;
            set;
        }

        #endregion
        #region [T-08feb64322c619eb] ... 
        
        protected override Type RecordType
        {
            get { return typeof(AccountHistoryRecord); }
        }

        protected override TableViewModel ValidateTable()
        {
            var table = base.ValidateTable();
            
            table.EnableAutoGrid = true;

            return table;
        }

        protected override RecordSetPaginationParameters BuildPaginationParameters()
        {
            var model = base.BuildPaginationParameters();

            // The default applies only when no sorting key is set. For example, with no key chosen
            // the request is sorted by TransactionTime, descending; a key the user chose keeps its
            // own direction.
            if (model.SortingKey == null)
            {
                model.SortingKey = "TransactionTime";
                model.SortDescending = true;
            }

            return model;
        }

        protected override object CreateReadRequest()
        {
            var w = new ChatWalletCommand();

            w.AccountURI = this.AccountURI;
            w.Action = "account-history-listing";
            // Pagination is rebuilt on every read, so the current sort and page settings are sent
            // each time.
            w.Pagination = this.BuildPaginationParameters();

            return w;
        }

        #endregion
    };
}
