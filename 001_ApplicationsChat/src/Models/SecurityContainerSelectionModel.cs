/*
 * Offers security containers for selection, keyed by Name, using a "pfx-listing" status request.
 * Only SecurityContainerResult items qualify for automatic selection. When creating is supported,
 * a create-new entry is placed at the top of the list. Choosing it clears the selection and raises
 * OnCreateNew instead of selecting it.
 */
using System;

using DORSANIA.Model;

using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Data;
using DORLERIA.Security.Data;

namespace Applications.Chat.Models
{
    internal class SecurityContainerSelectionModel : SelectionModel
    {
        public override string KeyPropertyName { get => "Name"; }

        /// <summary>
        /// This resource is the label of the create-new entry and also the value compared against
        /// Selection to detect it.
        /// </summary>
        protected TextResourceModel CreateNewRID { get; }

        public bool IsCreateNewSupported { get; set; }

        public string Name { get; set; }

        #region constructors

        public SecurityContainerSelectionModel()
        {
            IsCreateNewSupported = true;
            CreateNewRID         = new TextResourceModel("{CHAT.R.SecurityContainer.CreateNew}");
            IsAutomaticSelectionEnabled = true;
        }

        #endregion

        public event EventHandler OnCreateNew;

        protected override object CreateReadRequest(bool lookup)
        {
            ChatStatusCommand result;

            result = new ChatStatusCommand();

            result.Action = "pfx-listing";

            return result;
        }

        protected override System.Collections.Generic.List<object> OnBeforeAssignSelectionSet(System.Collections.Generic.List<object> list)
        {
            // Inserting at index 0 puts the entry before all listed containers.
            if (IsCreateNewSupported)
                list.Insert(0, new SelectionItemModel(CreateNewRID));

            return base.OnBeforeAssignSelectionSet(list);
        }

        protected override void OnSelectionChanged()
        {
            if (Selection == CreateNewRID)
            {
                ClearSelection();

                // With no handlers attached, choosing the entry only clears the selection.
                if (OnCreateNew != null)
                    OnCreateNew(this, null);
            }
            else
                base.OnSelectionChanged();
        }

        protected override bool ShouldSelect(SelectionItemModel item)
        {
            // The create-new entry's value is a text resource, so this check keeps it out of
            // automatic selection.
            return item.Value is SecurityContainerResult;
        }
    }
}
