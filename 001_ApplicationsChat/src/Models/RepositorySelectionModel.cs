/*
 * Offers repositories for selection, keyed by Location, using a "repository-listing" request that
 * carries the EnableAdvertisement flag. Each returned RepositoryConnectionStatus is replaced by
 * the status model that RepositoryManager returns for its Location. Only RepositoryStatusModel
 * items qualify for automatic selection. When connecting is allowed, a connect entry is appended
 * to the list. Choosing it clears the selection and routes a ChatRepositoryConnectUICommand to the
 * parent of the attached control.
 */
using System;
using System.Collections.Generic;

using DORSANIA;
using DORSANIA.Model;

using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Data;
using Applications.Chat.Commands;
using Applications.Chat.UI;

namespace Applications.Chat.Models
{
    internal partial class RepositorySelectionModel : SelectionModel
    {
        /// <summary>
        /// This resource is the label of the connect entry and also the value compared against
        /// Selection to detect that entry.
        /// </summary>
        protected TextResourceModel ConnectRID { get; private set; }

        public bool IsConnectAllowed { get; set; }

        public bool EnableAdvertisement { get; set; }

        public override string KeyPropertyName { get => "Location"; }

        [CS2JS.Attributes.NotifyProperty]
        public partial string Location { get; set; }

        #region constructors

        public RepositorySelectionModel()
        {
            IsEnabled               = true;
            IsConnectAllowed        = true;

            ConnectRID              = new TextResourceModel("{CHAT.R.Repository.ConnectSelectionItem}");
            IsAutomaticSelectionEnabled = true;
        }

        #endregion

        protected override List<object> OnBeforeAssignSelectionSet(List<object> list)
        {
            // The connect entry goes at the end, after the repositories.
            if (IsConnectAllowed)
                list.Add(new SelectionItemModel(ConnectRID));

            return base.OnBeforeAssignSelectionSet(list);
        }

        protected override bool ShouldSelect(SelectionItemModel item)
        {
            // The connect entry's value is a text resource, so this check keeps it out of
            // automatic selection.
            return item.Value is RepositoryStatusModel;
        }

        protected override void OnResultReceived(object result)
        {
            Trace($"@OnResultReceived [{result}] in state [{State}] ...");

            base.OnResultReceived(result);
        }

        protected override void OnSelectionChanged()
        {
            // Clearing the selection first means the connect entry never stays selected. With no
            // attached control, the selection is cleared and no command is sent.
            if (Selection == ConnectRID)
            {
                ClearSelection();

                DORSANIA.Control aparent = AttachedControl;

                if (aparent != null)
                    CommandManager.SendRoutedCommand(aparent.Parent, new ChatRepositoryConnectUICommand(), null);
            }
            else
                base.OnSelectionChanged();
        }

        protected override object CreateReadRequest(bool lookup)
        {
            ChatStatusCommand result;

            result = new ChatStatusCommand();
            result.Action = "repository-listing";
            result.EnableAdvertisement = this.EnableAdvertisement;

            return result;
        }

        protected override object ConvertItem(object item)
        {
            RepositoryConnectionStatus status;

            // Items that are not statuses fall through to the base conversion.
            if ((status = item as RepositoryConnectionStatus) != null)
                return RepositoryManager.Instance.GetStatus(status.Location);

            return base.ConvertItem(item);
        }
    }
}
