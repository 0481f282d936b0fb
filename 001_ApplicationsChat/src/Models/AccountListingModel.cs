/*
 * Lists the user's wallet accounts. After the base Loading completes without error, the model
 * enters a private CheckInstall state that sends a "wallet-install" command. Only when that
 * command completes without error does it move to Reading, whose "account-listing" request fills
 * AccountInfos. An error in either step leads to Failed, where a general error text is shown as
 * LeadingSection. Entering Idle sets the open and receive actions.
 */
namespace Applications.Chat.Models
{
    using DORSANIA.Model;
    using QUASADEX.UI.Models.Abstract;

    using System;
    using System.Collections.Generic;

    using Applications.Chat.Data;
    using Applications.Chat.Data.Wallet;

    using Applications.Chat.Models.Abstract;

    internal class AccountListingModel : ChatListingModel
    {
        #region [T-765b0ce6f20a24cf] Constructor(s) ...

        public AccountListingModel()
        {
            this.Header = new TextResourceModel("{CHAT.R.AccountList.Header}");
        }

        #endregion        

        #region [T-2b3be9b206dcba34] Record.Context ...

        protected override Type RecordType
        {
            get { return typeof(AccountInfo); }
        }

        #endregion
        #region [T-e8d67a5075c51f4f] ListingModel.Context ...
        
        /// <summary>
        /// Holds received account-info items.
        /// </summary>
        protected AccountInfoCollection AccountInfos
        {
            get;
            private set;
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // The install request goes out as soon as CheckInstall is entered; its completion is
            // handled in OnResultComplete.
            if (this.State is CheckInstall)
            {
                var command = new ChatWalletCommand { Action = "wallet-install" };

                this.SendRequest(command);
            }
            else if (this.State is ListingModel.Idle)
            {
                this.Actions = this.ValidateActions();
            }

            // LeadingSection is recomputed on every state change: the general error text in Failed
            // and null otherwise, so leaving Failed removes the message.
            this.LeadingSection = this.State is ListingModel.Failed ? (Object)new TextResourceModel("{CHAT.R.Error.GeneralMessage}") : null;
        }

        /// <summary>
        /// Marker state with no data of its own. It separates the install check from the base
        /// states.
        /// </summary>
        private class CheckInstall : StateBase
        {
        };

        private List<object> ValidateActions()
        {
            var actions = new List<object>();

            actions.Add(ActionCommandManager.Translate("AccountOpen"));
            actions.Add(ActionCommandManager.Translate("AccountReceive"));

            return actions;
        }

        protected override void OnResultReceived(Object result)
        {
            bool flag = false;

            // In Reading, an AccountInfoCollection is kept in AccountInfos and is still passed on
            // to the base. In CheckInstall every result is swallowed and never reaches the base
            // handler.
            if (this.State is ListingModel.Reading && result is AccountInfoCollection infos)
            {
                this.AccountInfos = infos;
            }
            else if (this.State is CheckInstall)
            {
                flag = true;
            }

            if (flag == false)
            {
                base.OnResultReceived(result);
            }
        }

        protected override void OnResultComplete()
        {
            // Chains the states Loading, then CheckInstall, then Reading, switching to Failed if
            // Error is set after either step. Completion in any other state is left to the base.
            if (this.State is ListingModel.Loading)
            {
                if (this.Error == null)
                {
                    this.SetState(new CheckInstall());
                }
                else
                {
                    this.SetState(new ListingModel.Failed());
                }
            }
            else if (this.State is CheckInstall)
            {
                if (this.Error == null)
                {
                    this.SetState(new ListingModel.Reading());
                }
                else
                {
                    this.SetState(new ListingModel.Failed());
                }
            }
            else
            {
                base.OnResultComplete();
            }
        }

        protected override object CreateReadRequest()
        {
            var w = new ChatWalletCommand();

            // This action string is also used by AccountSelectionModel when it has no account list
            // of its own.
            w.Action = "account-listing";

            return w;
        }

        #endregion
    };
}
