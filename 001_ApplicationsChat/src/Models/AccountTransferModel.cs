/*
 * Drives a chat dialog that creates, inspects, reverts and forwards a voucher transfer as a state
 * machine. Each request step builds a ChatWalletCommand with an Action string and passes it to
 * SendRequest. Replies arrive in OnResultReceived, which stores them according to the current
 * state, and OnResultComplete then picks the next state. A new transfer goes Loading, Editing,
 * Writing (validate), Confirmation, Writing (effectuate), Completed; when BlockKey is preset,
 * Loading inquires that existing transfer instead. From Completed the user can revert, refresh, or
 * forward the transfer through the SendTo child model, whose StateChanged event carries the
 * forward onward, and Validate recomputes CanEffectuate after each state entry and relevant
 * property change.
 */
using System;

using System.Collections.Generic;

using System.Dynamic;




using System.Runtime.CompilerServices;

using QUASADEX.UI;

using QUASADEX.UI.Models.Abstract;

using CS2JS.JavaScript;

using DORSANIA;

using DORSANIA.Model;


using Applications.Chat.Data;


using Applications.Chat.Data.Wallet;

using Applications.Chat.Models.Abstract;

using Attributes = CS2JS.Attributes;

namespace Applications.Chat.Models
{
    internal partial class AccountTransferModel : AccountActionModel
    {
        /// <summary>
        /// Rebuilt from Status.Actions by ActionCommandManager.Translate whenever Status changes,
        /// in OnPropertyChanged.
        /// </summary>
        [Attributes.NotifyProperty]
        public partial List<object> Actions { get; set; }

        /// <summary>
        /// Sent as the transaction amount by OnEnterWriting; while Editing, an empty value keeps
        /// CanEffectuate false.
        /// </summary>
        [Attributes.NotifyProperty]
        public partial string AmountText { get; set; }

        /// <summary>
        /// Identifies an existing transfer. When set before loading, Loading inquires it instead of
        /// reading account status; when still null after an effectuate, it is taken from
        /// Status.Transfer.BlockKey.
        /// </summary>
        [Attributes.NotifyProperty]
        public partial string BlockKey { get; set; }

        /// <summary>
        /// Holds the WalletCaptureResult received while Forwarding; it is cleared on each entry
        /// into Forwarding.
        /// </summary>
        [Attributes.NotifyProperty]
        protected partial WalletCaptureResult CaptureResult { get; private set; }

        /// <summary>
        /// When true, a loaded transfer opens directly in RevertConfirm, and cancelling there falls
        /// to the base cancel handling instead of returning to Completed.
        /// </summary>
        public bool ForRevert { get; set; }

        public TransferReportListingModel Forwards { get => _forwards.Value; }

        public bool IsCoinForwarded { get => Status?.Forwards != null; }

        public bool IsCoinInFlight { get => Status?.Disposition == TransferDisposition.InFlight; }

        /// <summary>
        /// True only for a transfer that is still in flight and has not been forwarded.
        /// </summary>
        public bool IsTabVisible { get => (IsCoinInFlight && !IsCoinForwarded); }

        public VoucherKindSelectionModel KindSelector { get => _kindselector.Value; }

        [Attributes.NotifyProperty]
        public partial string ReferenceText { get; set; }

        /// <summary>
        /// Either the reference text itself or an "unspecified" resource model, set by
        /// ApplyReferenceValues from Status.
        /// </summary>
        [Attributes.NotifyProperty]
        public partial object ReferenceTextView { get; private set; }

        [Attributes.NotifyProperty]
        public partial string ReferenceURI { get; set; }

        [Attributes.NotifyProperty]
        public partial object ReferenceURIView { get; private set; }

        /// <summary>
        /// Set from the ReceiveResult received while Reverting; OnResultComplete moves to Final
        /// only when it is non-null.
        /// </summary>
        [Attributes.NotifyProperty]
        public partial ReceiveResult RevertResult { get; private set; }

        [Attributes.NotifyProperty]
        protected partial string SelectedTag { get; set; }

        public TransferSendToModel SendTo { get => _sendto.Value; }

        /// <summary>
        /// Replaced by each TransferStatus reply and cleared on entering Writing.
        /// </summary>
        [Attributes.NotifyProperty]
        public partial TransferStatus Status { get; private set; }

        public TabHeaderModel TabHeader { get => _tabheader.Value; }

        public string TransferText { get => Status?.Transfer?.TransferText; }

        /// <summary>
        /// The child models are lazy, so each reads Status when first accessed; the tab header,
        /// SendTo and Forwards are never rebuilt afterwards, while the kind selector can be reset
        /// through InvalidateKindSelector.
        /// </summary>
        public AccountTransferModel()
        {
            Header = new TextResourceModel("{CHAT.R.AccountTransfer.Header}");

            _tabheader = new System.Lazy<TabHeaderModel>(ValidateTabHeader);
            _sendto = new System.Lazy<TransferSendToModel>(ValidateSendTo);
            _forwards = new System.Lazy<TransferReportListingModel>(ValidateForwards);

            InvalidateKindSelector();
        }

        /// <summary>
        /// Replaces the lazy kind selector so the next access to KindSelector builds a fresh one
        /// from the current Info and VoucherKind.
        /// </summary>
        private void InvalidateKindSelector()
        {
            this._kindselector = new System.Lazy<VoucherKindSelectionModel>(ValidateKindSelector);
        }

        /// <summary>
        /// Builds the selector from Info.SchemeURI and the current VoucherKind, then links this
        /// model's VoucherKind property with the selector's through a binding.
        /// </summary>
        private VoucherKindSelectionModel ValidateKindSelector()
        {
            VoucherKindSelectionModel kindselector = new VoucherKindSelectionModel();

            kindselector.SchemeURI = Info.SchemeURI;
            kindselector.VoucherKind = VoucherKind;

            BindingFactory.SetBinding(this, "VoucherKind",
                BindingFactory.CreateBinding(kindselector, "VoucherKind"));

            return kindselector;
        }

        /// <summary>
        /// Builds four tabs keyed by Tag: Text shows the transfer, Message holds SendTo for
        /// forwarding, ReceiveTo has no content, and QR shows the transfer text. The Tag values
        /// must match the SelectedTag cases in Validate and OnEffectuate.
        /// </summary>
        private TabHeaderModel ValidateTabHeader()
        {
            TabHeaderModel tabheader = new TabHeaderModel();
            TabItemModel tabitem;

            tabitem = new TabItemModel();
            tabitem.Tag = "Text";
            tabitem.Header = new TextResourceModel("{CHAT.R.AccountTransfer.Text.TabHeader}");
            tabitem.Content = new TransferTextModel(Status);
            tabheader.Items.Add(tabitem);

            tabitem = new TabItemModel();
            tabitem.Tag = "Message";
            tabitem.Header = new TextResourceModel("{CHAT.R.AccountTransfer.Message.TabHeader}");
            tabitem.Content = SendTo;
            tabheader.Items.Add(tabitem);

            tabitem = new TabItemModel();
            tabitem.Tag = "ReceiveTo";
            tabitem.Header = new TextResourceModel("{CHAT.R.AccountTransfer.ReceiveTo.TabHeader}");
            tabheader.Items.Add(tabitem);

            tabitem = new TabItemModel();
            tabitem.Tag = "QR";
            tabitem.Header = new TextResourceModel("{CHAT.R.AccountTransfer.QRCode.TabHeader}");
            // The QR text is copied from Status when the header is first built and does not follow
            // later Status changes.
            tabitem.Content = new TransferQRCodeModel()
            {
                Text = Status?.Transfer?.TransferText
            };
            tabheader.Items.Add(tabitem);

            // Text is the starting tab, so in Completed the primary action stays disabled until
            // Message is chosen.
            tabheader.SelectedTag = "Text";

            // Links this model's SelectedTag with the header's; a change arriving on this model
            // runs Validate through OnPropertyChanged.
            BindingFactory.SetBinding(this, "SelectedTag",
                BindingFactory.CreateBinding(tabheader, "SelectedTag"));

            return tabheader;
        }

        /// <summary>
        /// Names the forward "Transfer" plus the reference text, e.g. ReferenceText "Rent" gives
        /// "Transfer Rent"; with no reference text it is just "Transfer".
        /// </summary>
        private TransferSendToModel ValidateSendTo()
        {
            string text = "Transfer";

            if (!Utility.IsEmptyString(Status?.ReferenceText))
            {
                text += " " + Status.ReferenceText;
            }

            TransferSendToModel sendto = new TransferSendToModel()
            {
                Status = Status,
                DisplayName = text
            };

            // SendTo progress drives forwarding: OnSendToStateChanged sends the report when SendTo
            // is final and fails the dialog when SendTo fails.
            sendto.StateChanged += new System.EventHandler(OnSendToStateChanged);

            return sendto;
        }

        private TransferReportListingModel ValidateForwards()
        {
            TransferReportListingModel forwards = new TransferReportListingModel();

            forwards.Source = Status?.Forwards;

            return forwards;
        }

        /// <summary>
        /// Computes CanEffectuate per state: Editing needs a non-empty AmountText; Confirmation,
        /// RevertConfirm and Failed always allow it; Completed allows it only on the Message tab
        /// when SendTo can effectuate; any other state disallows it.
        /// </summary>
        private void Validate()
        {
            bool caneffectuate = false;

            if (this.State is Models.Abstract.ChatDialogContentModel.Editing)
            {
                caneffectuate = !Utility.IsEmptyString(AmountText);
            }
            else if (this.State is Models.Abstract.ChatDialogContentModel.Confirmation)
            {
                caneffectuate = true;
            }
            else if (this.State is RevertConfirm)
            {
                caneffectuate = true;
            }
            else if (this.State is Models.Abstract.ChatDialogContentModel.Failed)
            {
                caneffectuate = true;
            }
            else if (this.State is Models.Abstract.ChatDialogContentModel.Completed)
            {
                switch (SelectedTag)
                {
                    case "Message":
                        caneffectuate = this.SendTo.CanEffectuate;
                        break;
                    default:
                        caneffectuate = false;
                        break;
                }
            }

            // Assigned only when the value differs, so an unchanged result writes nothing.
            if (caneffectuate != CanEffectuate) CanEffectuate = caneffectuate;
        }

        /// <summary>
        /// After the base handling, sets LeadingSection and Template for the new state and starts
        /// the requests for Reverting and Refreshing, then runs Validate so CanEffectuate matches
        /// the state.
        /// </summary>
        protected override void EnterState(InteractiveStatefulModel.StateBase snew)
        {
            base.EnterState(snew);

            if (snew is Models.Abstract.ChatDialogContentModel.Confirmation)
            {
                LeadingSection = new TextResourceModel("{CHAT.R.AccountTransfer.Confirm1}");

                // Shows the status returned by the validate request, before the transfer is
                // effectuated.
                Result = new RecordViewModel(Status);

                ApplyReferenceValues();
            }
            else if (snew is Models.Abstract.ChatDialogContentModel.Completed)
            {
                // The completed message depends on the disposition: in flight and not forwarded,
                // in flight and forwarded, or any other disposition.
                if (IsCoinInFlight)
                {
                    if (!IsCoinForwarded)
                    {
                        LeadingSection = new TextResourceModel("{CHAT.R.AccountTransfer.InFlight}");
                    }
                    else
                    {
                        LeadingSection = new TextResourceModel("{CHAT.R.AccountTransfer.Forwarded}");
                    }
                }
                else
                {
                    LeadingSection = new TextResourceModel("{CHAT.R.AccountTransfer.Completed}");
                }

                // Forwards was built lazily from an earlier Status, so its source is refreshed on
                // every Completed entry.
                ApplyCompleted();

                ApplyReferenceValues();
            }
            else if (snew is RevertConfirm)
            {
                LeadingSection = new TextResourceModel("{CHAT.R.AccountTransfer.RevertNote}");

                ApplyReferenceValues();

                Template = "confirmation";
            }
            else if (snew is Reverting)
            {
                LeadingSection = null;

                Template = "working";

                OnEnterReverting();
            }
            else if (snew is Refreshing)
            {
                LeadingSection = null;

                Template = "working";

                OnEnterRefreshing();
            }
            else if (snew is Forwarding)
            {
                LeadingSection = null;

                // Drops any earlier capture before a new forward starts.
                CaptureResult = null;

                Template = "working";
            }
            else
            {
                LeadingSection = null;
            }

            Validate();
        }

        private void ApplyCompleted()
        {
            this.Forwards.Source = this.Status.Forwards;
        }

        /// <summary>
        /// Shows the reference text and URI from Status. Each empty value, or both when Status is
        /// null, is replaced by an "unspecified" resource model.
        /// </summary>
        private void ApplyReferenceValues()
        {
            string uri = null;
            string text = null;

            TransferStatus status = this.Status;
            if (status != null)
            {
                text = Status.ReferenceText;
                uri = Status.ReferenceURI;
            }

            this.ReferenceTextView = !Utility.IsEmptyString(text)
                ? (object)text : new TextResourceModel("{CHAT.R.Reference.Unspecified}");

            this.ReferenceURIView = !Utility.IsEmptyString(uri)
                ? (object)uri : new TextResourceModel("{CHAT.R.Reference.Unspecified}");
        }

        /// <summary>
        /// Starts a revert only from Completed; in any other state it returns false and leaves the
        /// state unchanged.
        /// </summary>
        public bool Revert()
        {
            bool handled = false;

            if (this.State is Models.Abstract.ChatDialogContentModel.Completed)
            {
                SetState(new RevertConfirm());

                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Re-inquires the transfer from Completed through the Refreshing state; it returns false
        /// in any other state.
        /// </summary>
        public bool Inquiry()
        {
            bool handled = false;

            if (this.State is Models.Abstract.ChatDialogContentModel.Completed)
            {
                SetState(new Refreshing());

                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Follows the SendTo child. A final SendTo while Forwarding reports the sent message to
        /// the wallet with its publication identifier, recipient names and block key. A final
        /// SendTo in any other state is only logged as a warning. A failed SendTo copies its error
        /// and fails the dialog. Otherwise CanEffectuate is recomputed, since SendTo's readiness
        /// feeds Validate.
        /// </summary>
        private void OnSendToStateChanged(object sender, System.EventArgs e)
        {
            Trace(@"@OnSendToStateChanged ...");

            if (SendTo.IsFinal)
            {
                if (this.State is Forwarding)
                {
                    Applications.Chat.Data.ChatWalletCommand request = new ChatWalletCommand();

                    request.Action = "voucher-transfer-send-report";

                    request.AccountURI = this.AccountURI;
                    request.PublicationIdentifier = SendTo.Result.PublicationIdentifier;
                    request.Recipient = SendTo.Recipients.GetNames();
                    request.BlockKey = this.BlockKey;

                    SendRequest(request);
                }
                else
                {
                    Warning(@"W4603-14: send to final not handled.");
                }
            }
            else if (SendTo.IsFailed)
            {
                Error = SendTo.Error;
                LeadingSection = @"R4603-16: Message Sending Error";
                SetState(new Models.Abstract.ChatDialogContentModel.Failed());
            }
            else
            {
                Validate();
            }
        }

        /// <summary>
        /// Chooses the first request. With a BlockKey it inquires that transfer and expects a
        /// TransferStatus; without one it asks for account status and expects AccountInfo for a new
        /// transfer.
        /// </summary>
        protected override void OnEnterLoading()
        {
            Applications.Chat.Data.ChatWalletCommand request = new ChatWalletCommand();

            if (this.BlockKey != null)
            {
                request.Action = "voucher-transfer-inquire";

                request.AccountURI = this.AccountURI;
                request.BlockKey = this.BlockKey;
            }
            else
            {
                request.Action = "account-status";

                request.AccountURI = this.AccountURI;
            }

            SendRequest(request);
        }

        /// <summary>
        /// Clears Status first so the Transfer check in OnResultComplete sees only the reply to
        /// this request. The Writing state's Previous selects validate (from Editing) or effectuate
        /// (from Confirmation); both send the same amount, unit and references.
        /// </summary>
        protected override void OnEnterWriting()
        {
            Status = null;

            Applications.Chat.Data.ChatWalletCommand request = new ChatWalletCommand();

            var w = this.State as Models.Abstract.ChatDialogContentModel.Writing;
            if (w != null && w.Previous is Models.Abstract.ChatDialogContentModel.Confirmation)
            {
                request.Action = "voucher-transfer-effectuate";
            }
            else
            {
                request.Action = "voucher-transfer-validate";
            }

            request.AccountURI = this.AccountURI;
            request.TransactionAmount = new VoucherAmount();
            request.TransactionAmount.AmountText = this.AmountText;
            request.TransactionAmount.Unit = this.VoucherKind;
            request.ReferenceText = this.ReferenceText;
            request.ReferenceURI = this.ReferenceURI;

            SendRequest(request);
        }

        /// <summary>
        /// Sends the revert for BlockKey, adding the transfer text when Status holds a transfer;
        /// the reply is expected as a ReceiveResult.
        /// </summary>
        private void OnEnterReverting()
        {
            ChatWalletCommand request = new ChatWalletCommand();

            request.Action = "voucher-transfer-revert";

            request.AccountURI = this.AccountURI;
            request.BlockKey = this.BlockKey;

            TransferResult transfer = Status?.Transfer;
            if (transfer != null)
            {
                request.TransferText = transfer.TransferText;
            }

            SendRequest(request);
        }

        private void OnEnterRefreshing()
        {
            ChatWalletCommand request = new ChatWalletCommand();

            request.Action = "voucher-transfer-inquire";

            request.AccountURI = this.AccountURI;
            request.BlockKey = this.BlockKey;

            SendRequest(request);
        }

        /// <summary>
        /// Reads a property by its name.
        /// </summary>
        object this[string name] => this.ReadObjectProperty(name);

        /// <summary>
        /// Runs the base handling first, then traces selected properties. It also retranslates
        /// Actions when Status changes and revalidates on AmountText and SelectedTag changes.
        /// </summary>
        protected override void OnPropertyChanged(string name)
        {
            bool validate = false;

            base.OnPropertyChanged(name);

            switch (name)
            {
                case "AccountURI":
                case "Template":
                    Trace(name + @" := " + this[name]?.ToString());
                    break;
                case "AmountText":
                    validate = true;
                    break;
                case "Status":
                    Trace(name + @" := " + this[name]?.ToString());
                    Actions = ActionCommandManager.Translate(Status?.Actions);
                    break;
                case "SelectedTag":
                    Trace(name + @" := " + this[name]?.ToString());
                    OnSelectedTagChanged();
                    break;
            }
            if (validate) Validate();
        }

        private void OnSelectedTagChanged()
        {
            Validate();
        }

        /// <summary>
        /// Stores a reply by current state and type: AccountInfo or TransferStatus while Loading,
        /// TransferStatus while Writing or Refreshing, ReceiveResult while Reverting,
        /// WalletCaptureResult while Forwarding. Replies not marked handled go to the base handler.
        /// </summary>
        protected override void OnResultReceived(object result)
        {
            bool handled = false;

            if (this.State is Models.Abstract.ChatDialogContentModel.Loading)
            {
                AccountInfo info = result as AccountInfo;
                if (info != null)
                {
                    this.Info = info;
                    // The account's voucher kind becomes the unit used for the new transfer's
                    // amount.
                    this.VoucherKind = info.VoucherKind;

                    handled = true;
                }
                else
                {
                    TransferStatus status = result as TransferStatus;
                    if (status != null)
                    {
                        Status = status;

                        handled = true;
                    }
                }
            }
            else if (this.State is Models.Abstract.ChatDialogContentModel.Writing ||
                this.State is Refreshing)
            {
                TransferStatus status = result as TransferStatus;
                if (status != null)
                {
                    Status = status;

                    handled = true;
                }
            }
            else if (this.State is Reverting)
            {
                ReceiveResult revert = result as ReceiveResult;
                if (revert != null)
                {
                    RevertResult = revert;

                    handled = true;
                }
            }
            else if (this.State is Forwarding)
            {
                WalletCaptureResult capture = result as WalletCaptureResult;
                if (capture != null)
                {
                    CaptureResult = capture;
                }
            }

            if (!handled) base.OnResultReceived(result);
        }

        /// <summary>
        /// Picks the next state once a request completes. In Loading with a BlockKey, a Status
        /// leads to Completed, or to RevertConfirm if ForRevert, and no Status fails; without a
        /// BlockKey it opens Editing. Writing from Editing goes to Confirmation; from Confirmation
        /// it requires Status.Transfer before going to Completed. Reverting ends in Final or
        /// Failed, Refreshing returns to Completed, and Forwarding refreshes.
        /// </summary>
        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            if (this.State is Models.Abstract.ChatDialogContentModel.Loading)
            {
                if (this.BlockKey != null)
                {
                    if (Status != null)
                    {
                        if (!ForRevert)
                        {
                            SetState(new Models.Abstract.ChatDialogContentModel.Completed());
                        }
                        else
                        {
                            SetState(new RevertConfirm());
                        }
                    }
                    else
                    {
                        Error = new UIErrorInfo(@"E4599-13: transfer status was not received.");

                        SetState(new Models.Abstract.ChatDialogContentModel.Failed());
                    }
                }
                else
                {
                    SetState(new Models.Abstract.ChatDialogContentModel.Editing());
                }
            }
            else
            {
                var w = this.State as Models.Abstract.ChatDialogContentModel.Writing;
                if (w != null)
                {
                    if (w.Previous is Models.Abstract.ChatDialogContentModel.Editing)
                    {
                        SetState(new Models.Abstract.ChatDialogContentModel.Confirmation());
                    }
                    else
                    {
                        if (Status?.Transfer == null)
                        {
                            Error = new UIErrorInfo(@"E4599-13: transfer status was not received.");

                            SetState(new Models.Abstract.ChatDialogContentModel.Failed());
                            return;
                        }

                        // A preset BlockKey is kept; otherwise the new transfer's key is captured
                        // so later inquiries, reverts and reports target it.
                        if (BlockKey == null)
                        {
                            this.BlockKey = Status.Transfer.BlockKey;

                            Trace(@"captured block-key " + BlockKey);
                        }

                        SetState(new Models.Abstract.ChatDialogContentModel.Completed());
                    }
                }
                else
                {
                    if (this.State is Reverting)
                    {
                        if (RevertResult != null)
                        {
                            SetState(new InteractiveStatefulModel.Final());
                        }
                        else
                        {
                            Error = new UIErrorInfo(@"E4600-06: revert status was not received.");

                            SetState(new Models.Abstract.ChatDialogContentModel.Failed());
                        }
                    }
                    else
                    {
                        if (this.State is Refreshing)
                        {
                            SetState(new Models.Abstract.ChatDialogContentModel.Completed());
                        }
                        else
                        {
                            if (this.State is Forwarding)
                            {
                                // After the forward report completes, the status is inquired again
                                // so Completed can show the forwards.
                                SetState(new Refreshing());
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Advances on the primary action. Editing and Confirmation each enter Writing carrying the
        /// previous state, RevertConfirm starts Reverting, Failed restarts from Loading, and
        /// Completed forwards only on the Message tab.
        /// </summary>
        protected override bool OnEffectuate()
        {
            bool handled;

            var e = this.State as Models.Abstract.ChatDialogContentModel.Editing;
            if (e != null)
            {
                SetState(new Models.Abstract.ChatDialogContentModel.Writing(e));

                handled = true;
            }
            else
            {
                var c = this.State as Models.Abstract.ChatDialogContentModel.Confirmation;
                if (c != null)
                {
                    SetState(new Models.Abstract.ChatDialogContentModel.Writing(c));

                    handled = true;
                }
                else
                {
                    var r = this.State as RevertConfirm;
                    if (r != null)
                    {
                        SetState(new Reverting());

                        handled = true;
                    }
                    else
                    {
                        if (this.State is Models.Abstract.ChatDialogContentModel.Completed)
                        {
                            switch (SelectedTag)
                            {
                                case "Message":
                                    // Forwarding is entered before SendTo.Effectuate, so a
                                    // StateChanged raised by SendTo finds the dialog already in
                                    // Forwarding; SendTo's return value becomes the result.
                                    SetState(new Forwarding());
                                    handled = SendTo.Effectuate();
                                    break;
                                default:
                                    handled = false;
                                    break;
                            }
                        }
                        else
                        {
                            if (this.State is Models.Abstract.ChatDialogContentModel.Failed)
                            {
                                SetState(new Models.Abstract.ChatDialogContentModel.Loading());

                                handled = true;
                            }
                            else
                            {
                                handled = base.OnEffectuate();
                            }
                        }
                    }
                }
            }

            return handled;
        }

        /// <summary>
        /// Cancel from Confirmation returns to Editing. From RevertConfirm it returns to Completed,
        /// unless ForRevert is set, in which case the base handles it.
        /// </summary>
        protected override bool OnCancel()
        {
            bool handled;

            if (this.State is Models.Abstract.ChatDialogContentModel.Confirmation)
            {
                SetState(new Models.Abstract.ChatDialogContentModel.Editing());

                handled = true;
            }
            else
            {
                if (this.State is RevertConfirm)
                {
                    if (ForRevert)
                    {
                        handled = base.OnCancel();
                    }
                    else
                    {
                        SetState(new Models.Abstract.ChatDialogContentModel.Completed());

                        handled = true;
                    }
                }
                else
                {
                    handled = base.OnCancel();
                }
            }

            return handled;
        }

        /// <summary>
        /// Not readonly because InvalidateKindSelector replaces it.
        /// </summary>
        private Lazy<VoucherKindSelectionModel> _kindselector;
        private readonly Lazy<TabHeaderModel> _tabheader;
        private readonly Lazy<TransferSendToModel> _sendto;
        private readonly Lazy<TransferReportListingModel> _forwards;

        #region .states

        /// <summary>
        /// Dialog-specific states with no data; the model tells them apart only by their type.
        /// </summary>
        private class RevertConfirm : InteractiveStatefulModel.StateBase
        {
            public RevertConfirm()
            {

            }
        }

        private class Reverting : InteractiveStatefulModel.StateBase
        {
            public Reverting()
            {

            }
        }

        private class Refreshing : InteractiveStatefulModel.StateBase
        {
            public Refreshing()
            {

            }
        }

        private class Forwarding : InteractiveStatefulModel.StateBase
        {
            public Forwarding()
            {

            }
        }

        private class Capturing : InteractiveStatefulModel.StateBase
        {
            public Capturing()
            {

            }
        }

        #endregion
    }
}
