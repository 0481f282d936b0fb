/*
 * Runs as the root control of a browser chat application: it binds one shared ApplicationModel,
 * renders a page shell with header, error, context-menu, dialog and content slots, and maps model
 * types to their controls through the DataTemplate attributes. Routed commands reach
 * ExecuteCommand, which tests the command type branch by branch and then navigates, opens a dialog
 * in the "dialog" element, shows or clears a menu in the "contextmenu" element, or passes the work
 * to the account, message and collection-mount helpers. Any command that no branch handles with a
 * true result goes on to the base class. The constructor registers click, keyup and scroll
 * listeners on window and document, and RenderComplete adds drag-and-drop listeners on the body.
 * Scroll events are limited to one per animation frame and go to a single registered scroll
 * target. When the model reports a final state, the page reloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Model;
using Applications.Chat.Data;
using Applications.Chat.Commands;
using Applications.Chat.Models;
using Applications.Chat.Models.Abstract;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using QUASADEX.Commands.Errors;
using DORSANIA.Controls;
using QUASADEX.UI.Controls;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI;
using QUASADEX.UI.Models;
using DORLERIA.Security.Data;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Data.Wallet;
using Applications.Chat.Data.URIs;
using DORSANIA.Commands;
using Applications.Chat.Extensions;
using DORSANIA.Extensions;
using DORSANIA.Controls.Table;
using DORSANIA.Controls.Dialog;
using static CS2JS.JavaScript.RTE;
using QUASADEX.Commands.Workspace;


namespace Applications.Chat.Controls
{
    // The elements named 'contextmenu' and 'dialog' are looked up by name in OnContextMenuOpen,
    // ContextMenuClose, OpenDialog and CancelDialog, and renaming them makes those methods fall
    // into their warning paths. The header's onclick is bound to OnHeaderClick, and each
    // ContentPresenter shows whatever object the model exposes, drawn through the DataTemplate
    // mappings below.
    [ControlTemplate(
        @"
        <section class='.' >
            <div class='ApplicationHeader' >
                <div class='HorizontalContainer' onclick='OnHeaderClick'>
                    {CHAT.R.Logo}
                </div>
                <div>
                    <ContentPresenter Content='{SessionStatus}' />
                </div>
                <div class='Spacer' />
                <div class='HorizontalContainer'>
                    <ContentPresenter Content='{SearchArgument}' />
                </div>
            </div>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
            <div name='contextmenu' class='ContextMenuContainer' />
            <pre><ContentPresenter Content='{DebugText}' /></pre>
            <div class='DialogContainer' name='dialog' />
            <p>
                <ContentPresenter Content='{Content}' />
            </p>
        </section>
    ")]
    [DataTemplate(typeof(ErrorInfo), typeof(ErrorInfoControl))]
    [DataTemplate(typeof(WorkspaceItemModel), typeof(WorkspaceItemControl))]
    [DataTemplate(typeof(TableViewModel), typeof(TableControl))]
    [DataTemplate(typeof(TextResourceModel), @"<HtmlContentControl Content='{Content}' />")]
    [DataTemplate(typeof(ChatPathSegmentList), typeof(ChatPathControl))]
    [DataTemplate(typeof(StaticHtmlContentModel), typeof(ChatContentControl))]
    [DataTemplate(typeof(ConversationModel), typeof(ConversationControl))]
    [DataTemplate(typeof(ChatItemHeaderModel), typeof(ChatHeaderControl))]
    [DataTemplate(typeof(ContactModel), typeof(ContactControl))]
    [DataTemplate(typeof(ActionCommandDescriptor), typeof(ActionCommandButton))]
    [DataTemplate(typeof(ContainerListingModel), typeof(ContainerListingControl))]
    [DataTemplate(typeof(EmbeddedPdfContentModel), typeof(FrameContentControl))]
    [DataTemplate(typeof(ImageViewerModel), typeof(ImageViewerControl))]
    [DataTemplate(typeof(ChatEditModel), typeof(ChatEditControl))]
    [DataTemplate(typeof(MessageComposeModel), typeof(MessageComposeControl))]
    [DataTemplate(typeof(DialogModel), typeof(DialogControl))]
    [DataTemplate(typeof(CollectionMountModel), typeof(CollectionMountControl))]
    [DataTemplate(typeof(SessionStatusModel), typeof(SessionStatusControl))]
    [DataTemplate(typeof(TextEditorModel), typeof(TextEditorControl))]
    [DataTemplate(typeof(SelectionModel), typeof(QUASADEX.UI.Controls.Abstract.SelectionControl))]
    [DataTemplate(typeof(RepositoryConnectModel), typeof(RepositoryConnectControl))]
    [DataTemplate(typeof(ChatItemData), typeof(ChatItemControl))]
    [DataTemplate(typeof(ContactDetailModel), typeof(ContactDetailControl))]
    [DataTemplate(typeof(DetailModel), typeof(DetailControl))]
    [DataTemplate(typeof(TabHeaderModel), typeof(TabHeaderControl))]
    [DataTemplate(typeof(ManifestModel), typeof(ManifestControl))]
    [DataTemplate(typeof(CollectionTemplate), @"<HtmlContentControl Content='{TemplateRID}' />")]
    [DataTemplate(typeof(RepositoryConnectionStatus), typeof(RepositoryStatusControl))]
    [DataTemplate(typeof(RepositoryStatusModel), typeof(RepositoryStatusControl))]
    [DataTemplate(typeof(PublishModel), typeof(PublishControl))]
    [DataTemplate(typeof(SearchArgumentModel), typeof(SearchArgumentControl))]
    [DataTemplate(typeof(SearchResultModel), typeof(SearchResultControl))]
    [DataTemplate(typeof(XmlEditorModel), typeof(XmlEditorControl))]
    [DataTemplate(typeof(ContactAddModel), typeof(ContactAddControl))]
    [DataTemplate(typeof(AccessControlCollection), typeof(AccessControlSummaryControl))]
    [DataTemplate(typeof(SessionStatusModel), typeof(SessionStatusControl))]
    [DataTemplate(typeof(LoginModel), typeof(LoginControl))]
    [DataTemplate(typeof(PrincipalListingModel), typeof(PrincipalListingControl))]
    [DataTemplate(typeof(ChatListingModel), typeof(ChatListingControl))]
    [DataTemplate(typeof(PublicationTemplate), @"<HtmlContentControl Content='{Header}' />")]
    [DataTemplate(typeof(WelcomeModel), typeof(WelcomeControl))]
    [DataTemplate(typeof(ChatDialogContentModel), typeof(ChatDialogContentControl))]
    [DataTemplate(typeof(UserCredentialExportModel), typeof(UserCredentialExportControl))]
    [DataTemplate(typeof(UserCredentialImportModel), typeof(UserCredentialImportControl))]
    [DataTemplate(typeof(ConversationOpenModel), typeof(ConversationOpenControl))]
    [DataTemplate(typeof(DeleteModel), typeof(DeleteControl))]
    [DataTemplate(typeof(MessageViewModel), typeof(MessageViewControl))]
    [DataTemplate(typeof(AccountListingModel), typeof(AccountListingControl))]
    [DataTemplate(typeof(AccountHistoryListingModel), typeof(AccountHistoryListingControl))]
    [DataTemplate(typeof(AccountOpenModel), typeof(AccountOpenControl))]
    [DataTemplate(typeof(AccountTransferModel), typeof(AccountTransferControl))]
    [DataTemplate(typeof(AccountReceiveModel), typeof(AccountReceiveControl))]
    [DataTemplate(typeof(AccountDetailModel), typeof(AccountDetailControl))]
    [DataTemplate(typeof(AccountInfo), typeof(AccountInfoControl))]
    [DataTemplate(typeof(SecurityContainerResult),
       @"
        <div class='SecurityContainerResult HorizontalContainer'>
            <span>
                {CHAT.R.SecurityContainer.Icon}
            </span>
            <span>
                <ContentPresenter Content='{Name}' />
            </span>
        </div>
    ")]
    [DataTemplate(typeof(VoucherSchemeInfo),
        @"
        <div class='VoucherSchemeInfo' title='{SchemeURI}'>
            <HtmlContentControl Content='{SchemeRID}' />
        </div>
    ")]
    [DataTemplate(typeof(VoucherUnitDescriptor),
        @"
        <div class='VoucherKind' title='{Unit}'>
            <HtmlContentControl Content='{HeaderRID}' />
        </div>
    ")]
    [DataTemplate(typeof(VoucherAmount), typeof(VoucherAmountControl))]
    [DataTemplate(typeof(QRCodeModel), typeof(QRCodeControl))]
    [DataTemplate(typeof(UriInfoModel), typeof(UriInfoControl))]
    [DataTemplate(typeof(DigidInstallModel), typeof(DigidInstallControl))]
    [DataTemplate(typeof(AttachmentModel), typeof(AttachmentControl))]
    [DataTemplate(typeof(UriCollection), typeof(UriCollectionControl))]
    [DataTemplate(typeof(RepositoryUri), @"<RepositoryStatusControl URI='{URI}' />")]

    // data-bound/columns

    [DataTemplate(typeof(ColumnModel), "shortdatetime", @"<DateTimeControl IncludeTime='0' Value='{Value}' />")]
    [DataTemplate(typeof(ColumnModel), "datetime-minutes", @"<DateTimeControl IncludeTime='1' Value='{Value}' />")]
    [DataTemplate(typeof(ColumnModel), "contact-view", @"<ContactControl UPN='{Value}' />")]
    [DataTemplate(typeof(ColumnModel), "uri", @"<span class='URIStyle'><ContentPresenter Content='{Value}' /></span>")]
    [DataTemplate(typeof(ColumnModel), "repository-uri", @"<RepositoryStatusControl URI='{Value}' />")]
    [DataTemplate(typeof(ColumnModel), "pretty-ber", @"<span class='PrettyBER'><ContentPresenter Content='{Value}' /></span>")]
    [DataTemplate(typeof(ColumnModel), "actions", @"<ChatMenuButtonControl Actions='{Value}' />")]
    [DataTemplate(typeof(ColumnModel), "text-resource", @"<HtmlContentControl Content='{Value}' />")]
    [DataTemplate(typeof(ColumnModel), "chat-display-name", @"<ChatDisplayNameControl Content='{Value}' />")]
    [DataTemplate(typeof(ColumnModel), "chat-item-link", @"<ChatLinkControl DataContext='{Row}' />")]
    [DataTemplate(typeof(ColumnModel), "chat-item-icon", @"<ChatLinkControl Template='icon' DataContext='{Row}' />")]
    [DataTemplate(typeof(ColumnModel), "chat-item-author", @"<AuthorControl DataContext='{Row}' />")]
    [DataTemplate(typeof(ColumnModel), "description-html",
        @"
        <div class='DescriptionHtmlColumn'>
            <HtmlContentControl Content='{Value}' />
        </div>
        ")]
    [DataTemplate(typeof(ColumnModel), "account-label", @"<AccountInfoControl />")]
    [DataTemplate(typeof(ColumnModel), "amount-right",
        @"
        <VoucherAmountControl CssClass='VoucherAmountColumn' DataContext='{Value}' />
")]
    [DataTemplate(typeof(ColumnModel), "connection-status", @"<ConnectionStatusControl DataContext='{Row}' />")]
    partial class ApplicationControl : InteractiveControl
    {
        // Goes through getApplicationModel on every access, so every instance and static caller
        // gets the one object stored on Application.Instance under "MainModel".
        public static ApplicationModel Model
        {
            get
            {
                return getApplicationModel();
            }
        }

        #region statics

        // Fetched from Application.Instance under the key "Descriptors", with a factory that
        // builds a new DescriptorCache for that key.
        public static DescriptorCache Descriptors
        {
            get
            {
                return Application.Instance.GetObject(
                        "Descriptors",
                        () => new DescriptorCache());
            }
        }

        // Stored on Application.Instance under "LogForwarder" in the same way as Descriptors. The
        // constructor calls Start on it.
        public static UILogForwarder LogForwarder
        {
            get
            {
                return Application.Instance.GetObject(
                        "LogForwarder",
                        () => new UILogForwarder());
            }
        }

        #endregion statics

        #region outer interface

        // Delegates to the shared model's NavigationManager. ExecuteCommand sends navigation
        // commands to it, and the global click and keyup handlers dispatch notifications through
        // it.
        public NavigationManager Navigation
        {
            get
            {
                return Model.Navigation;
            }
        }

        #endregion outer interface

        #region construction/initialization

        // Order matters here: DataContext is set before anything else because OnModelStateChanged
        // and ExecuteCommand read DataContext as an ApplicationModel and do nothing useful when it
        // is null.
        public ApplicationControl()
        {
            console.log("M4425-07: application starting ...");
            DataContext = Model;

            // After this subscription, a state change that marks the model final reloads the whole
            // page through OnModelStateChanged.
            Model.StateChanged += OnModelStateChanged;
            ResourceManager.UseDistributionPoint = true;
            // Each click anywhere in the window closes an open context menu and is then forwarded
            // as a navigation notification, in OnGlobalMountClick.
            window.addEventListener<MouseEvent>("click", this.OnGlobalMountClick);
            window.addEventListener<KeyboardEvent>("keyup", this.OnGlobalKeyUp);
            // Scroll on the document is throttled in OnGlobalScroll, so this listener only
            // schedules work.
            document.addEventListener<Event>("scroll", this.OnGlobalScroll);
            LogForwarder.Start();
        }

        // The factory createApplicationModel is handed to GetObject together with the key
        // "MainModel", so the model is built through it when the object is first requested.
        private static ApplicationModel getApplicationModel()
        {
            return Application.Instance.GetObject<ApplicationModel>("MainModel", createApplicationModel);
        }

        // Logs before it builds, so the trace shows when the shared model is first created.
        private static ApplicationModel createApplicationModel()
        {
            console.log("M4488-08: creating application model ...");
            return new ApplicationModel();
        }

        #endregion construction/initialization

        #region properties

        // These flags are passed as the flag argument of Trace at the dialog, command and scroll
        // trace points, so they decide those traces and nothing else.
        protected bool ShowDialog => false;
        protected bool ShowCommands => false;
        protected bool ShowScroll => true;

        #endregion properties

        // Returns the runtime type name, which is what appears when this control is concatenated
        // into trace or warning text.
        public override string ToString() => GetType().Name;

        #region methods

        // A click on the logo area navigates to the document root "/".
        protected void OnHeaderClick()
        {
            SendCommand(new NavigateToDocumentUICommand { DocumentURI = "/" });
        }

        // Reads DataContext rather than the static Model, so nothing happens if DataContext has
        // been replaced by a non-ApplicationModel.
        private void OnModelStateChanged(object sender, EventArgs e)
        {
            var model = DataContext as ApplicationModel;
            if (model != null)
            {
                // A final model clears the query string and reloads the page, which starts the
                // application again without the old URL parameters. Non-final changes are ignored
                // here.
                if (model.IsFinal)
                {
                    this.Trace(true, "M4442-03: model state final, reloading ...");
                    window.location.search = null;
                    window.location.reload();
                }
                else
                {
                }
            }
        }

        // The drag handlers are attached after the base render has finished. Without the dragover
        // handler calling preventDefault, browsers do not fire drop on the body.
        protected override void RenderComplete()
        {
            base.RenderComplete();

            var body = document.body;
            body.addEventListener<DragEvent>("dragover", this.OnDragOver);
            body.addEventListener<DragEvent>("drop", this.OnDrop);

            this.Trace(true, "M4550-10: rendering completed.");
        }

        // Works as a first-match chain: each branch sets executed and jumps to done, so the order
        // of the type tests decides which branch wins for a command that matches several. If the
        // model is missing, no branch is tried. If a branch leaves executed false, for example an
        // item-view command with an empty URI, the command is still offered to
        // base.ExecuteCommand.
        protected override bool ExecuteCommand(object command, object parameter)
        {
            bool executed = false;
            var model = this.DataContext as ApplicationModel;

            if (model != null)
            {
                this.Trace(ShowCommands, "M4380-09: execute [" + command + "] ...");
                // Commands often carry their own argument. If the caller passed none, the
                // command's Parameter is used, so later branches can read the parameter without
                // checking the command type again.
                if (parameter == null)
                {
                    var c = command as Command;
                    if (c != null)
                    {
                        parameter = c.Parameter;
                    }
                }

                // Any NavigationUICommand is resolved by the NavigationManager, which gets this
                // control as the sender.
                var modelCommand = command as NavigationUICommand;
                if (modelCommand != null)
                {
                    executed = Navigation.ExecuteCommand(this, modelCommand);
                    goto done;
                }

                var messageCompose = command as ChatPostingCreateUICommand;
                if (messageCompose != null)
                {
                    // Opens a compose dialog for the container named by the command.
                    executed = this.OpenDialog(new ChatComposeModel { ContainerURI = messageCompose.ContainerURI });
                    goto done;
                }

                var colUnMount = command as ChatCollectionUnMountUICommand;

                if (colUnMount != null)
                {
                    executed = this.OpenDialog(new CollectionUnMountModel { URI = colUnMount.URI });
                    goto done;
                }

                // This is the only dialog in the chain opened with a close callback. When it
                // closes, the dialog area is cleared and then the model is refreshed, so a newly
                // created collection shows up.
                if (command is ChatCollectionCreateUICommand)
                {
                    executed = this.OpenDialog(new CollectionMountModel(), () => { model.Refresh(); });
                    goto done;
                }

                var colMount = command as ChatCollectionMountUICommand;

                if (colMount != null)
                {
                    executed = this.ExecuteCollectionMountCommand(colMount);
                    goto done;
                }

                if (command is ChatRepositoryConnectUICommand)
                {
                    executed = this.OpenDialog(new RepositoryConnectModel());
                    goto done;
                }

                if (command is ChatEditCollectionUICommand)
                {
                    // WorkspaceURI is taken from the parameter, then from the command's own
                    // Parameter, then falls back to "". For example, a null parameter and a
                    // command Parameter of "/w" give "/w"; both null gives "".
                    executed = this.OpenDialog(
                        new CollectionMountModel
                        {
                            WorkspaceURI = (parameter ?? ((ChatEditCollectionUICommand)command).Parameter)?.ToString() ?? ""
                        });
                    goto done;
                }

                #region publish

                if (command is ChatUserPublishUICommand)
                {
                    executed = this.OpenDialog(new UserPublishModel());
                    goto done;
                }

                // The parameter itself becomes the main content; see ShowSearchResult.
                if (command is ChatSearchResultUICommand)
                {
                    executed = this.ShowSearchResult(parameter);
                    goto done;
                }

                if (command is ChatContentPublishUICommand)
                {
                    // Any parameter is turned into a string for WorkspaceURI, and a null parameter
                    // gives "".
                    executed = this.OpenDialog(new PublishModel
                    {
                        WorkspaceURI = parameter?.ToString() ?? ""
                    });
                    goto done;
                }

                var contactPublish = command as ChatContactPublishUICommand;
                if (contactPublish != null)
                {
                    executed = this.OpenDialog(new PublishModel { WorkspaceURI = contactPublish.URI });
                    goto done;
                }

                #endregion publish

                var contactAdd = command as ChatContactAddUICommand;
                if (contactAdd != null)
                {
                    // Passing null for onclosed is the same as leaving it out, so no close
                    // callback is attached.
                    executed = this.OpenDialog(new ContactAddModel { WorkspaceURI = contactAdd.URI }, null);
                    goto done;
                }

                if (command is ChatContactListingUICommand)
                {
                    // Contacts are reached by navigating to the fixed document path "/@/contacts"
                    // instead of opening a dialog.
                    executed = this.SendCommand(new NavigateToDocumentUICommand { DocumentURI = "/@/contacts" });
                    goto done;
                }

                if (command is ChatMessageListingUICommand)
                {
                    // Navigation to a listing view is requested by the full type name of its
                    // model, sent through SendCommand.
                    var nm = new NavigateToModelUICommand();
                    nm.ModelTypeReference = typeof(MessageListingModel).FullName;
                    executed = this.SendCommand(nm);
                    goto done;
                }

                // Message commands are built into a compose dialog by ExecuteMessageCommand, which
                // also tells replies and forwards apart.
                var messagesend = command as ChatMessageUICommand;

                if (messagesend != null)
                {
                    executed = this.ExecuteMessageCommand(messagesend);
                    goto done;
                }

                var convOpen = command as ChatConversationOpenUICommand;
                if (convOpen != null)
                {
                    // Opens the conversation dialog for the command's URI with EnableDiscriminator
                    // set to false.
                    executed = this.OpenDialog(new ConversationOpenModel
                    {
                        WorkspaceURI = convOpen.URI,
                        EnableDiscriminator = false
                    });

                    goto done;
                }

                if (command is ChatLoginUICommand)
                {
                    // Login and logout are passed to the model, and their return values decide
                    // whether the command counts as handled.
                    executed = model.SwitchToLogin();
                    goto done;
                }

                if (command is ChatLogoutUICommand)
                {
                    executed = model.Logout();
                    goto done;
                }

                if (command is ChatPrincipalListUICommand)
                {
                    var nm = new NavigateToModelUICommand();
                    nm.ModelTypeReference = typeof(PrincipalListingModel).FullName;
                    executed = this.SendCommand(nm);
                    goto done;
                }

                if (command is ChatPrincipalOpenUICommand)
                {
                    // Opening a principal shows a LoginModel dialog.
                    executed = this.OpenDialog(new LoginModel());
                    goto done;
                }

                var cxp = command as ChatCredentialExportUICommand;
                if (cxp != null)
                {
                    this.Trace(true, "M4587-09: TODO: export " + cxp.URI);
                    executed = this.OpenDialog(new UserCredentialExportModel());
                    goto done;
                }

                if (command is ChatRepositoryListingUICommand)
                {
                    var ncmd = new NavigateToModelUICommand();
                    ncmd.ModelTypeReference = typeof(RepositoryListingModel).FullName;
                    executed = this.SendCommand(ncmd);
                    goto done;
                }

                var chatItemView = command as ChatItemViewUICommand;
                if (chatItemView != null)
                {
                    // An empty URI is only warned about. executed stays false, so the command then
                    // goes to the base class.
                    if (!Utility.IsEmptyString(chatItemView.URI))
                    {
                        executed = this.SendCommand(new NavigateToDocumentUICommand { DocumentURI = chatItemView.URI });
                    }
                    else
                    {
                        this.Warning("W4534-07: item-view URI was missing, command ignored.");
                    }
                    goto done;
                }

                var chatItemProperties = command as ChatItemPropertiesUICommand;
                if (chatItemProperties != null)
                {
                    // The properties dialog needs a UserContext to show. Without one the command
                    // is left unhandled and goes to the base class.
                    if (chatItemProperties.UserContext != null)
                    {
                        executed = this.OpenDialog(new RecordViewModel(chatItemProperties.UserContext) { Header = new TextResourceModel("{CHAT.R.Properties.Header}") });
                        goto done;
                    }
                    goto done;
                }

                var itemDelete = command as ChatItemDeleteUICommand;
                if (itemDelete != null)
                {
                    executed = this.OpenDialog(new DeleteModel { WorkspaceURI = itemDelete.URI });
                    goto done;
                }


                // This interface test comes after all the specific command types, so any account
                // command not caught earlier is dispatched in ExecuteAccountCommand.
                var acuc = command as IChatAccountUICommand;
                if (acuc != null)
                {
                    executed = this.ExecuteAccountCommand(command);
                    goto done;
                }

                // Cancel and close are both handled by clearing the whole dialog area.
                if (command is DialogCancelUICommand)
                {
                    executed = this.CancelDialog();
                    goto done;
                }

                if (command is DialogCloseCommand)
                {
                    executed = this.CancelDialog();
                    goto done;
                }

                var openCommand = command as ContextMenuOpenCommand;
                if (openCommand != null)
                {
                    // The parameter is expected to be the action list that the menu is built from.
                    executed = this.OnContextMenuOpen(model, openCommand, parameter);
                    goto done;
                }

                // A menu that has executed an action is closed the same way as an explicit close
                // command.
                if (command is ContextMenuExecutedNotification)
                {
                    executed = this.ContextMenuClose();
                    goto done;
                }

                if (command is ContextMenuCloseCommand)
                {
                    executed = this.ContextMenuClose();
                    goto done;
                }

                var notification = command as NotificationCommand;
                if (notification != null)
                {
                    // Notifications are passed on to this control's Parent and always count as
                    // handled here.
                    CommandManager.SendNotification(this.Parent, notification, parameter);
                    executed = true;
                    goto done;
                }

                // Drops are raised by OnDrop as routed commands from the element under the
                // pointer. If one reaches this control, it is handed to the current main content
                // when that content implements INotificationReceiver. Otherwise it stays unhandled
                // and goes to the base class.
                var dandd = command as ChatDragDropUINotification;
                if (dandd != null)
                {
                    var control = model.Content as DORSANIA.Interfaces.INotificationReceiver;
                    if (control != null)
                    {
                        control.ReceiveNotification(dandd, parameter);
                        executed = true;
                        goto done;
                    }
                    goto done;
                }

                // The completed login is reported to the model, which decides the result.
                if (command is ChatDigidLoginCompleted)
                {
                    executed = model.LoginCompleted();
                    goto done;
                }

                var sc = command as RegisterScrollTargetUICommand;
                if (sc != null)
                {
                    // The parameter is the control to be notified on scroll; see
                    // RegisterScrollTarget.
                    executed = this.RegisterScrollTarget(parameter);
                    goto done;
                }
            }

        // Every branch jumps here. The base class gets the command whenever no branch set executed
        // to true, including when the model was null.
        done:
            if (!executed)
            {
                executed = base.ExecuteCommand(command, parameter);
            }

            return executed;
        }

        // Handles account commands by type, in the same first-match, jump-to-done style as
        // ExecuteCommand. It returns false when the type is not one of these or when the
        // UserContext has an unexpected type, and then the caller passes the command to the base
        // class.
        bool ExecuteAccountCommand(object command)
        {
            var h = false;

            var tl = command as ChatAccountListingUICommand;
            if (tl != null)
            {
                // The account listing opens by navigating to the model type's full name, not in a
                // dialog.
                var ncmd = new NavigateToModelUICommand();
                ncmd.ModelTypeReference = typeof(AccountListingModel).FullName;

                h = this.SendCommand(ncmd);
                goto done;
            }

            var to = command as ChatAccountOpenUICommand;
            if (to != null)
            {
                h = this.OpenDialog(new AccountOpenModel());
                goto done;
            }

            var at = command as ChatAccountTransferUICommand;
            if (at != null)
            {
                // A transfer from an account row fills in only AccountURI. A transfer from a
                // history record also passes its BlockKey. Any other context gives a warning and
                // returns false.
                var info = at.UserContext as AccountInfo;
                if (info != null)
                {
                    h = this.OpenDialog(new AccountTransferModel { AccountURI = info.AccountURI });
                    goto done;
                }

                var hist = at.UserContext as AccountHistoryRecord;
                if (hist != null)
                {
                    h = this.OpenDialog(new AccountTransferModel { AccountURI = hist.AccountURI, BlockKey = hist.BlockKey });
                    goto done;
                }
                this.Warning("W4593-29: transfer item [" + at.UserContext + "] unhandled.");

                goto done;
            }

            // A redo can arrive with a DetailPropertyModel from a detail view. Its Record is
            // unwrapped first, so a property row that wraps an AccountHistoryRecord is treated
            // like the record itself.
            if (command is ChatAccountTransferRedoUICommand)
            {
                object o = ((ChatAccountTransferRedoUICommand)command).UserContext;
                var propItem = o as DetailPropertyModel;
                if (propItem != null)
                {
                    o = propItem.Record;
                }

                var hist = o as AccountHistoryRecord;
                if (hist != null)
                {
                    h = this.OpenDialog(new AccountTransferModel { AccountURI = hist.AccountURI, BlockKey = hist.BlockKey });
                    goto done;
                }
                this.Warning("W4600-03: transfer item [" + ((ChatAccountTransferRedoUICommand)command).UserContext + "] unhandled.");

                goto done;
            }

            var rvt = command as ChatAccountTransferRevertUICommand;
            if (rvt != null)
            {
                // A revert builds the same transfer dialog as a redo, with ForRevert set to true.
                // It only works from a history record.
                var hist = rvt.UserContext as AccountHistoryRecord;
                if (hist != null)
                {
                    h = this.OpenDialog(new AccountTransferModel { AccountURI = hist.AccountURI, BlockKey = hist.BlockKey, ForRevert = true });
                    goto done;
                }
                this.Warning("W4600-04: transfer item [" + rvt.UserContext + "] unhandled.");

                goto done;
            }

            // The receive dialog is always opened, even when the context is unrecognized and only
            // a warning is logged. An account fills AccountURI, while a message header or
            // workspace item fills FileName under its URI; for example, "/w/m" gives
            // "/w/m/transfer.txt".
            var rcv = command as ChatAccountReceiveUICommand;
            if (rcv != null)
            {
                var model = new AccountReceiveModel();

                var info = rcv.UserContext as AccountInfo;
                if (info != null)
                {
                    model.AccountURI = info.AccountURI;
                }
                else
                {
                    var msgh = rcv.UserContext as MessageHeader;
                    if (msgh != null)
                    {
                        model.FileName = msgh.WorkspaceURI + "/transfer.txt";
                    }
                    else
                    {
                        var wim = rcv.UserContext as WorkspaceItemModel;
                        if (wim != null)
                        {
                            model.FileName = wim.URI + "/transfer.txt";
                        }
                        else
                        {
                            this.Warning("W4604-15: account receive argument [" + rcv.UserContext + "] was not handled.");
                        }
                    }
                }

                h = OpenDialog(model);
                goto done;
            }

            var ac = command as ChatAccountViewUICommand;
            if (ac != null)
            {
                // The account view works only from an AccountInfo. It navigates to the detail
                // model with AccountURI added as a parameter, and any other context returns false.
                var item = ac.UserContext as AccountInfo;
                if (item != null)
                {
                    var ncmd = new NavigateToModelUICommand();
                    ncmd.ModelTypeReference = typeof(AccountDetailModel).FullName;

                    h = this.SendCommand(ncmd.WithParameter("AccountURI", item.AccountURI));
                    goto done;
                }

                goto done;
            }

        done:
            return h;
        }

        // Collects four things from the UserContext: the recipient, the scoped publication URI,
        // the conversation root and the kind of reference. At done it attaches the references and
        // opens the compose dialog. It returns false when no message was built, which happens for
        // unrecognized contexts and for non-user search results.
        bool ExecuteMessageCommand(ChatMessageUICommand messagesend)
        {
            var done = false;
            MessageComposeModel message = null;
            String reference = null;
            String conversationRoot = null;
            String scopedURI = null;

            this.Trace(true, "M4545-22: message compose from [" + messagesend.UserContext + "] ...");

            // The reference kind depends only on the command type. Plain message commands leave it
            // null, so they never get a scoped reference.
            if (messagesend is ChatMessageReplyUICommand)
            {
                reference = "InResponseTo";
            }
            else if (messagesend is ChatMessageForwardUICommand)
            {
                reference = "ForwardedFrom";
            }

            // Composing to a contact sets only the recipient. No scopedURI or root is set, so no
            // references are added later.
            var cu = messagesend.UserContext as ContactRecord;

            if (cu != null)
            {
                // Contacts get the "dorleria:" prefix in front of their workspace URI, so for example
                // "/x" becomes "dorleria:/x".
                message = new MessageComposeModel().
                    WithRecipient("dorleria:" + cu.WorkspaceURI);
                goto done;
            }

            var wrm = messagesend.UserContext as WorkspaceItemModel;
            if (wrm != null)
            {
                var result = wrm.Result;
                if (result != null)
                {
                    message = new MessageComposeModel();
                    // A user manifest is addressed to its publication identifier. Any other
                    // manifest kind is addressed to its author, takes the item's display name, and
                    // is scoped to the publication. Its conversation root is the item's
                    // "ConversationRoot" reference, or the publication itself when that reference
                    // is missing.
                    switch (result.ManifestKind)
                    {
                        case "UserManifest":
                            message.DisplayName = "New Message";
                            if (result.PublicationIdentifier != null)
                            {
                                message.WithRecipient(result.PublicationIdentifier);
                            }
                            else
                            {
                                this.Warning("W4626-01: user-manifest did not contain a publication-identifier.");
                            }
                            break;
                        default:
                            if (result.PublicationAuthor != null)
                            {
                                message.WithRecipient(result.PublicationAuthor);
                            }
                            message.DisplayName = result.BaseItem?.DisplayName;
                            scopedURI = result.PublicationIdentifier;
                            conversationRoot = result.GetReference("ConversationRoot") ?? scopedURI;
                            break;
                    }
                    // If the workspace item has no Result, control falls through to the remaining
                    // type tests instead of jumping to done.
                    goto done;
                }
            }

            var msgHeader = messagesend.UserContext as MessageHeader;
            if (msgHeader != null)
            {
                // Replying to a message header addresses the sender and scopes the reply to that
                // publication. Its conversation root falls back to the publication when the header
                // has none.
                message = new MessageComposeModel();
                message.WithRecipient(msgHeader.Sender);
                scopedURI = msgHeader.PublicationIdentifier;
                conversationRoot = msgHeader.ConversationRoot ?? scopedURI;
                goto done;
            }

            var sr = messagesend.UserContext as SearchResult;
            if (sr != null)
            {
                // Only user-manifest search results can be messaged. Other kinds only log a
                // warning and leave message null.
                switch (sr.PublicationKind)
                {
                    case "UserManifest":
                        message = new MessageComposeModel();
                        message.WithRecipient(sr.Author);
                        break;
                    default:
                        this.Warning("W4550-02: TODO: message-send for [" + sr.PublicationKind + "]");
                        break;
                }
                goto done;
            }

            this.Warning("W4540-04: TODO: message-send to [" + messagesend.UserContext + "]");

        // The label shares its name with the local variable done; C# keeps labels and variables
        // apart. For example, replying to a header with PublicationIdentifier "p1" and no
        // ConversationRoot adds ("p1", "InResponseTo") and then ("p1", "ConversationRoot").
        done:
            if (message != null)
            {
                if (reference != null && scopedURI != null)
                {
                    message.WithReference(scopedURI, reference);
                }

                if (conversationRoot != null)
                {
                    message.WithReference(conversationRoot, "ConversationRoot");
                }
                done = this.OpenDialog(message);
            }

            return done;
        }

        // Builds a CollectionMountModel from a message header or a workspace item result and opens
        // it as a dialog. For any other context it warns and returns false.
        bool ExecuteCollectionMountCommand(ChatCollectionMountUICommand colmount)
        {
            object model = colmount.UserContext;

            this.Trace(true, "M4695-03: collection mount [" + model + "] ...");

            var mh = model as MessageHeader;
            CollectionMountModel mount = null;
            var h = false;
            if (mh != null)
            {
                // A message header gives a direct CollectionURI and its template.
                mount = new CollectionMountModel();
                mount.CollectionURI = mh.CollectionURI;
                mount.CollectionTemplate = mh.CollectionTemplate;
                goto done;
            }

            var wim = model as WorkspaceItemModel;
            if (wim != null)
            {
                var result = wim.Result;

                if (result != null)
                {
                    this.Trace(true, "M4695-03: collection mount:\n" + Utility.ToJSON(result));

                    mount = new CollectionMountModel();

                    // "Message" results mount by CollectionURI. Every other kind, including
                    // "ChatConversation", which is grouped with default, mounts the workspace
                    // item's own URI.
                    switch (wim.Result.ManifestKind)
                    {
                        case "ChatConversation":
                        default:
                            mount.WorkspaceURI = wim.URI;
                            mount.CollectionTemplate = result.CollectionTemplate;
                            break;
                        case "Message":
                            mount.CollectionURI = result.CollectionURI;
                            mount.CollectionTemplate = result.CollectionTemplate;
                            break;
                    }
                    goto done;
                }
            }

            // This point is reached only when neither context type matched or when the workspace
            // item had no Result.
            this.Warning("R4532-05: cannot mount [" + model + "].");
            h = false;

        done:
            if (mount != null)
            {
                h = this.OpenDialog(mount);
            }

            return h;
        }

        #region context menu

        // Positions the "contextmenu" container absolutely at the event's page coordinates and
        // attaches a menu built from the action list. A non-list parameter clears the container.
        // It always returns true, so even the warning paths count as handled and never reach the
        // base class.
        bool OnContextMenuOpen(ApplicationModel model, ContextMenuOpenCommand menuopen, object parameter)
        {
            this.Trace("M3978-02: context menu for [" + parameter + "] at (" + menuopen.PageX + "," + menuopen.PageY + "):");
            ContextMenu menu;
            HTMLElement e;
            if ((e = TryGetElement("contextmenu") as HTMLElement) != null)
            {
                List<Object> list = parameter as List<Object>;
                if (list != null)
                {
                    this.Trace("M4392-09: context-menu action-list has " + list.Count + " item(s) ...");

                    // The loader is given the open command, so the menu it builds can use it.
                    var loader = new ContextMenuLoader(menuopen);
                    menu = loader.LoadMenu(list);
                    e.style.setProperty("left", menuopen.PageX + "px");
                    e.style.setProperty("top", menuopen.PageY + "px");
                    e.style.setProperty("position", "absolute");
                    menu.Parent = e;
                }
                else
                {
                    this.Warning("W4392-08: argument was not an action-list.");
                    e.clearNode();
                }
            }
            else
            {
                this.Warning("W4392-09: context-menu container unavailable.");
            }

            return true;
        }

        // Empties the menu container and returns true even when the container is missing. It runs
        // on every global click, so it has to be harmless when no menu is open.
        bool ContextMenuClose()
        {
            HTMLElement e;
            if ((e = TryGetElement("contextmenu") as HTMLElement) != null)
            {
                this.Trace("M4024-04: context menu closing ...");
                e.clearNode();
            }

            return true;
        }

        #endregion context menu

        #region dialog presentation

        // Wraps any model in a DialogModel shown by a new DialogPresenter under the "dialog"
        // element. If a presenter is already attached there, the new one is placed inside that
        // presenter's dialog container, so dialogs nest instead of replacing each other. It
        // returns false only when the "dialog" element cannot be found.
        bool OpenDialog(Object dc, Action onclosed = null)
        {
            bool ok;
            Element e;

            ok = false;

            if ((e = TryGetElement("dialog")) != null)
            {
                var dp = e.GetAssociatedControl() as DialogPresenter;
                if (dp != null)
                {
                    this.Warning("W4428-13: dialog exists, push?");
                    e = dp.GetDialogContainer();
                }

                var model = new DialogModel(dc);
                var d = new DialogPresenter() { DataContext = model };

                if (onclosed != null)
                {
                    // The presenter takes its own close, so it is detached here for the next dialog.
                    d.Closed += (object sender, EventArgs args) => { this.CancelDialog(); onclosed(); };
                }

                this.Trace(ShowDialog, "M4419-12: rendering the dialog [" + dc + "] into: " + e.GetDOMPath());
                // Setting Parent is the step that puts the presenter into the chosen element; ok
                // is only set after it.
                d.Parent = e;
                ok = true;
            }
            else
            {
                this.Warning("W4419-06: dialog container not found.");
            }

            return ok;
        }

        // Detaches an attached presenter before clearing the element, then empties the whole
        // "dialog" element, which also removes any nested dialogs. It returns false only when the
        // element is missing.
        bool CancelDialog()
        {
            Element e;
            var ok = false;


            if ((e = TryGetElement("dialog")) != null)
            {
                this.Trace(UITraceFlags.Dialog, "@CancelDialog ...");
                var dp = e.GetAssociatedControl() as DialogPresenter;
                if (dp != null)
                {
                    this.Trace(UITraceFlags.Dialog, "@CancelDialog: presenter [" + dp + "] is present, detach.");

                    ControlManager.DetachControl(e);
                }
                e.clearNode();
                ok = true;
            }
            return ok;
        }

        #endregion dialog presentation

        // Makes the parameter, of whatever type, the model's main content, so the DataTemplate
        // mappings choose how it is drawn. It returns true even when there is no model.
        private bool ShowSearchResult(Object parameter)
        {
            var model = DataContext as ApplicationModel;
            if (model != null)
            {
                model.Content = parameter;
            }
            return true;
        }

        #endregion methods

        #region event handling

        // The menu is closed before the click is dispatched, so handlers of the notification never
        // see a stale menu.
        void OnGlobalMountClick(MouseEvent e)
        {
            ContextMenuClose();
            Navigation.DispatchNotification(this, new GlobalMouseEventNotification(e));
        }

        void OnGlobalKeyUp(KeyboardEvent e)
        {
            if (this.ShouldNotifyKeyUp(e))
            {
                Navigation.DispatchNotification(this, new GlobalKeyUpEventNotification(e));
            }
        }

        // Only the Escape and Enter keys, compared by KeyboardEvent.code, are passed on. Other
        // keys are dropped to keep notification traffic low.
        bool ShouldNotifyKeyUp(KeyboardEvent e)
        {
            var h = false;
            switch (e.code)
            {
                case "Escape":
                case "Enter":
                    h = true;
                    break;
            }
            return h;
        }

        void OnDragOver(DragEvent e)
        {
            e.preventDefault();
        }

        // The target element is looked up from the drop's client coordinates, so the routed
        // command starts at the element under the pointer and bubbles from there. Default handling
        // and propagation are stopped so the browser does not open the dropped data itself.
        void OnDrop(DragEvent e)
        {
            var element = document.elementFromPoint(e.clientX, e.clientY);

            for (var i = 0; i < e.dataTransfer.items.length; i++)
            {
                var item = e.dataTransfer.items[i];
                this.Trace("-) " + item.type + " " + item.kind);
            }


            e.preventDefault();
            e.stopPropagation();

            var command = new ChatDragDropUINotification
            {
                Transfer = e.dataTransfer
            };

            CommandManager.SendRoutedCommand(element, command);
        }

        // _isscrolling is true from the moment a frame is requested until its callback runs.
        // _scrolltarget holds the single control that gets scroll notifications, or null.
        bool _isscrolling;
        Control _scrolltarget;

        // Throttles scrolling to one notification per animation frame: ten scroll events before
        // the next frame schedule only one callback, because the flag blocks any further requests.
        void OnGlobalScroll(Event e)
        {
            if (!this._isscrolling)
            {
                window.requestAnimationFrame(this.OnGlobalScrollAF);
                this._isscrolling = true;
            }
        }

        // The flag is reset first so the next scroll event can schedule a new frame. The target is
        // notified only while its parent is still in the visual tree; otherwise it is dropped, so
        // a removed view stops getting scroll notifications.
        void OnGlobalScrollAF(double timestamp)
        {
            this._isscrolling = false;

            Control target;
            if ((target = this._scrolltarget) != null &&
                target.Parent != null &&
                target is DORSANIA.Interfaces.INotificationReceiver)
            {
                var nr = target as DORSANIA.Interfaces.INotificationReceiver;

                var p = target.Parent;
                if (p.IsInVisualTree())
                {
                    nr.ReceiveNotification(new ChatScrollUINotification());
                }
                else
                {
                    this.Trace(this.ShowScroll, "M4871-05: buffered scroll [" + nr + "] went out of view.");
                    _scrolltarget = null;
                }
            }
        }

        // Replaces any earlier target. A parameter that is not a Control implementing
        // INotificationReceiver clears the target instead. It always returns true.
        private bool RegisterScrollTarget(object parameter)
        {
            var target = parameter as Control;
            if (target != null &&
                target is DORSANIA.Interfaces.INotificationReceiver)
            {
                this._scrolltarget = target;
                this.Trace(this.ShowScroll, "M4871-05: ScrollTarget := [" + target + "]");
            }
            else
            {
                this.Trace(this.ShowScroll, "M4871-05: ScrollTarget := null (" + parameter + ")");
                this._scrolltarget = null;
            }
            return true;
        }

        #endregion event handling
    }

}
