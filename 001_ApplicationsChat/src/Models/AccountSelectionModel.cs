/*
 * Lookup listing of wallet accounts, keyed by AccountURI. When an Accounts list has been supplied,
 * reads are answered from that list locally and no request is made. Otherwise an "account-listing"
 * wallet command is returned for the framework to send.
 */
namespace Applications.Chat.Models
{
    using System;
    using System.Collections.Generic;

    using CS2JS.Attributes;

    using Applications.Chat.Data.Wallet;
    using Applications.Chat.Data;

    using QUASADEX.UI.Models.Abstract;

    internal partial class AccountSelectionModel : SelectionModel
    {
        // Constructor(s):

        public AccountSelectionModel()
        {
        }

        // ------------

        /// <summary>
        /// {string} Key-property name to be used during both, lookup and index operations.
        /// </summary>
        public override String KeyPropertyName
        {
            // The key name matches the AccountURI property of AccountInfo, which
            // GetSelectedAccounts also compares.
            get { return "AccountURI"; }
        }

        // ------------

        /// <summary>
        /// (string) Account-URI matching the intending configuration model.
        /// </summary>
        [NotifyProperty]
        public partial String AccountURI
        {
            get;
            set;
        }

        /// <summary>
        /// Holds the list of available accounts.
        /// </summary>
        [NotifyProperty]
        public partial List<AccountInfo> Accounts
        {
            get;
            set;
        }

        protected override object CreateReadRequest(bool lookup)
        {
            this.Trace($"M4596-10: @CreateReadRequest({lookup}) ...");

            object request;

            // When answering locally the method returns null, which means no request. Lookup reads
            // get the accounts whose AccountURI equals the current one, and plain reads get the
            // whole list.
            if (this.Accounts != null)
            {
                if (lookup)
                {
                    this.SetLookupResult(this.GetSelectedAccounts());
                }
                else
                {
                    this.SetItems(this.Accounts);
                }

                request = null;
            }
            else
            {
                request = new ChatWalletCommand { Action = "account-listing" };
            }

            return request;
        }

        private IEnumerable<object> GetSelectedAccounts()
        {
            // Matches with ==, so a null AccountURI matches only accounts whose AccountURI is also
            // null. All matching entries are returned, and no match gives an empty list.
            var accounts = new List<AccountInfo>();

            foreach (var ai in this.Accounts)
            {
                if (ai.AccountURI == this.AccountURI)
                {
                    accounts.Add(ai);
                }
            }

            return accounts;
        }
    };
}
