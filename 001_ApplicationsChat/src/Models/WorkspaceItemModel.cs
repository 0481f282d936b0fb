/*
 * Loads one workspace item by its URI and shows it. Setting URI calls Refresh, which enters
 * Reading and sends an item-only ChatReadCommand. The result is translated, stored with its Path,
 * and then turned into content models, one per rendering template of the base item. One model
 * becomes Content directly, several are wrapped in tabs, and none gives an "unavailable" text. The
 * action list is rebuilt lazily from the result after each read. Notifications refresh the item,
 * are passed on to the selected tab, or start a file upload for dropped files.
 */
using CS2JS;
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Model;
using DORSANIA.Extensions;
using DORSANIA.Commands;
using DORSANIA.Interfaces;
using CS2JS.JavaScript;
using Applications.Chat.Controls;
using Applications.Chat.Data;
using QUASADEX.UI;
using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Controls.Buttons;
using System;
using System.Collections.Generic;

using Applications.Chat.Models;
using Applications.Chat.Commands;

namespace Applications.Chat.Models
{
internal partial class WorkspaceItemModel : InteractiveStatefulModel, DORSANIA.Interfaces.INotificationReceiver
{
    #region States -----------------------------------------------------------

    private class Reading : StateBase
    {
        public Reading()
        {
        }
    }

    private class Ready : StateBase
    {
        public Ready()
        {
        }
    }

    private class Failed : StateBase
    {
        public Failed()
        {
        }
    }

    #endregion
    #region Instance variables -----------------------------------------------

    /// <summary>
    /// Replaced by InvalidateActions whenever the read result changes, so the list is rebuilt from
    /// the newest result on its next read.
    /// </summary>
    Lazy<List<Object>> _actions;

    #endregion
    #region Instance properties ----------------------------------------------

    public List<Object> Actions => _actions.Value;

    [NotifyProperty()]
    public partial object Content { get; private set; }

    [NotifyProperty()]
    public partial ChatPathSegmentList Path { get; private set; }

    [NotifyProperty()]
    public partial ChatReadResult Result { get; private set; }

    [NotifyProperty()]
    public partial string URI { get; set; }

    #endregion
    #region Object constructors ----------------------------------------------

    /// <summary>
    /// Builds an empty action list holder; loading starts only once URI is set.
    /// </summary>
    public WorkspaceItemModel()
    {
        InvalidateActions();
        Template = "working";
    }

    #endregion
    #region Instance methods -------------------------------------------------

    private void InvalidateActions()
    {
        _actions = new Lazy<List<Object>>(ValidateActions);
        // Raising the change lets bindings read Actions again, which builds the list anew.
        TriggerPropertyChanged("Actions");
    }

    /// <summary>
    /// The list holds a menu button with all of the base item's actions, followed by each action on
    /// its own; two actions give three entries, and no base item or actions give an empty list.
    /// </summary>
    private List<Object> ValidateActions()
    {
        var result = new List<Object>();
        if (Result != null && Result.BaseItem != null && Result.BaseItem.Actions != null) {
            var m = new ActionsMenuButtonControl() {
                Actions = Result.BaseItem.Actions
                };
            result.Add(m);
            foreach (object action in Result.BaseItem.Actions) {
                result.Add(action);
            }
        }
        Trace("M4579-13: validated " + result.Count + " actions.");
        return result;
    }

    #region State support ----------------------------------------------------

    /// <summary>
    /// Reading clears Result first, so OnResultComplete can tell whether this read produced a
    /// result.
    /// </summary>
    protected override void EnterState(QUASADEX.UI.Models.Abstract.InteractiveStatefulModel.StateBase snew)
    {
        base.EnterState(snew);
        if (snew is Reading) {
            Result = null;
            Template = "working";
            SendRequest(CreateReadRequest());
        }
        else if (snew is Ready) {
            // A null template in Ready leaves the display to Content.
            Template = null;
        }
        else if (snew is Failed) {
            Template = "error";
        }
    }

    /// <summary>
    /// Reloads only from Ready or Initial; calls during Reading or in Failed are ignored and return
    /// false.
    /// </summary>
    public bool Refresh()
    {
        var result = false;
        if (State is Ready || State is Initial) {
            SetState(new Reading());
            result = true;
        }
        return result;
    }

    #endregion
    #region UIControl overrides 'state' --------------------------------------

    protected override void OnPropertyChanged(string name)
    {
        base.OnPropertyChanged(name);
        switch (name) {
            // Every assignment to URI that raises this notification triggers a reload.
            case "URI":
                Refresh();
                break;
            case "Content":
                break;
            case "Template":
                break;
        }
    }

    /// <summary>
    /// Only a ChatReadResult that arrives during Reading is kept; anything else goes to the base
    /// class.
    /// </summary>
    protected override void OnResultReceived(Object result)
    {
        var presult = result as ChatReadResult;
        if (presult != null && State is Reading) {
            Result = ActionCommandManager.Translate(presult);
            Path = presult.Path;
        }
        else {
            base.OnResultReceived(result);
        }
    }

    /// <summary>
    /// Result set by OnResultReceived decides between building content and the Failed state.
    /// </summary>
    protected override void OnResultComplete()
    {
        if (State is Reading) {
            if (Result != null) {
                ReceiveChatReadResult();
                SetState(new Ready());
            }
            else {
                SetState(new Failed());
            }
        }
    }
    #endregion

    /// <summary>
    /// Both kinds of change notification end in Refresh, unless the selected tab can take the
    /// notification itself.
    /// </summary>
    void INotificationReceiver.ReceiveNotification(object notification, object parameter)
    {
        if (notification is ChatModifiedUINotification) {
            Refresh();
        }
        else if (notification is ChangeNotificationRecord record) {
            // This is a prefix match on the URI, so a record for any path beginning with this
            // item's URI counts as a change to it.
            if (record.URI.StartsWith(URI)) {
                if (Content is TabHeaderModel header &&
                    header.SelectedItem?.Content is DORSANIA.Interfaces.INotificationReceiver receiver) {
                    receiver.ReceiveNotification(notification, parameter);
                } else {
                    Refresh();
                }
            }
        }
        else if (notification is ChatDragDropUINotification dragdrop) {
            // Dropped files go to a new upload model aimed at this item's URI; an empty drop
            // starts nothing.
            var items = dragdrop.Transfer.files;
            if (0 < items.length) {
                var model = new FileUploadModel();
                model.RelativeURI = URI;
                model.Files = items;
                model.Start();
            }
        }
    }

    /// <summary>
    /// Asks only for the item itself, which is enough to choose renderers and actions.
    /// </summary>
    private Object CreateReadRequest()
    {
        var result = new ChatReadCommand();
        result.LogicalPath = URI;
        result.ResultRequested = "item-only";
        return result;
    }

    /// <summary>
    /// The URL is BaseURI with MainContentURI appended when that is not empty; when the result is
    /// null, an error record takes the place of the content model.
    /// </summary>
    private Object CreateStaticContentModel(ChatReadResult argument)
    {
        object result;
        string URL1 = argument.BaseURI;
        if (!CS2JS.JavaScript.Utility.IsEmptyString(argument.BaseItem?.MainContentURI)) {
            URL1 +=  argument.BaseItem.MainContentURI;
        }
        if (URL1 != null) {
            result = new StaticHtmlContentModel(URL1);
        }
        else {
            result = new UIErrorInfo("R4343-20: base item missing.");
        }
        return result;
    }

    /// <summary>
    /// Called only after Result was checked for null. The templates are copied, and "listing" is
    /// used when the base item gives none.
    /// </summary>
    private List<string> ExtractRenderingTemplates()
    {
        var result = new List<string>();
        var item = Result.BaseItem;
        if (item != null) {
            if (item.RenderingTemplates != null) {
                foreach (string template in item.RenderingTemplates) {
                    result.Add(template);
                }
            }
        }
        if (result.Count == 0) {
            result.Add("listing");
        }
        return result;
    }

    private TabHeaderModel PopulateTabHeader(List<Object> contents)
    {
        var result = new TabHeaderModel();
        foreach (object content in contents) {
            TabItemModel tab;
            // The resource key includes the content's type name; for a ConversationModel it is
            // "{CHAT.R.ConversationModel.TabHeader}".
            string text = "{CHAT.R." + content.GetType().Name + ".TabHeader}";
            tab = new TabItemModel() {
                Tag = content.GetType().Name,
                Header = new TextResourceModel(text),
                Content = content
                };
            result.Items.Add(tab);
            // The first tab added becomes the selected one, and later tabs leave the selection as
            // it is.
            if (result.SelectedItem == null) {
                result.SelectedTag = tab.Tag;
            }
        }
        return result;
    }

    /// <summary>
    /// Builds Content from Result, so it must run before Ready is entered and only when Result is
    /// set.
    /// </summary>
    private void ReceiveChatReadResult()
    {
        List<string> renderers;
        var contents = new List<Object>();
        renderers = ExtractRenderingTemplates();
        foreach (string renderer in renderers) {
            switch (renderer) {
                case "static-html":
                    contents.Add(CreateStaticContentModel(Result));
                    break;
                case "embedded-pdf":
                    contents.Add(new EmbeddedPdfContentModel(URI));
                    break;
                case "conversation":
                    contents.Add(new ConversationModel() { URI = URI });
                    break;
                case "listing":
                    contents.Add(new ContainerListingModel() { URI = URI });
                    break;
                case "text-editor":
                    contents.Add(new TextEditorModel() { URI = URI });
                    break;
                case "file-properties":
                    contents.Add(new FilePropertiesModel() { URI = URI });
                    break;
                case "contact":
                    contents.Add(new ContactDetailModel() { URI = URI });
                    break;
                case "contact-listing":
                    contents.Add(new ContactListingModel() { URI = URI });
                    break;
                case "xml-editor":
                    contents.Add(new XmlEditorModel() { URI = URI });
                    break;
                case "collection-properties":
                    contents.Add(new CollectionPropertiesModel() { URI = URI });
                    break;
                case "image-viewer":
                    contents.Add(new ImageViewerModel() { URI = URI });
                    break;
                case "publication-properties":
                    contents.Add(new PublicationPropertiesModel(URI));
                    break;
                case "message":
                    contents.Add(new MessageViewModel() {
                        URI = URI,
                        EnableRelated = true
                        });
                    break;
                case "account-listing":
                    contents.Add(new AccountListingModel());
                    break;
                // An unknown template sets Error and adds nothing, and the loop goes on with the
                // remaining templates.
                default:
                    Error = new ChatErrorInfo {
                        Message = "E4345-02: rendering template '" + renderer + "' was not supported."
                    };
                    break;
            }
        }
        // The count of created models decides the form of Content, so a single renderer is shown
        // without a tab header.
        if (contents.Count == 0) {
            Content = new TextResourceModel("{CHAT.R.Content.Unavailable}");
        }
        else if (1 == contents.Count) {
            Content = contents[0];
        }
        else {
            Content = PopulateTabHeader(contents);
        }
        // The actions depend on the new Result, so the cached list is dropped after every read.
        InvalidateActions();
    }

    /// <summary>
    /// Assigns only when the value differs, so an equal template is not written again.
    /// </summary>
    private void SetTemplate(string template)
    {
        if (Template != template) {
            Template = template;
        }
    }

    #endregion
}
}
