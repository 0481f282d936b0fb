/*
 * Lists chat records under the path held in URI as a table and reads them page by page.
 * Initialization moves the model from Initial to Loading, and every later change of URI calls
 * Refresh. The base class then asks CreateReadRequest for a ChatReadCommand whose skip and top
 * come from the table's current page. Replies pass through OnResultReceived: a RecordSetDescriptor
 * is applied as the table layout, while a ChatReadResult first updates the pagination and then
 * goes to the base class for its records.
 */
using System;
using QUASADEX.UI.Models.Abstract;
using DORSANIA;
using DORSANIA.Model;
using Applications.Chat.Controls;
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;
using DORSANIA.Interfaces;
using CS2JS.Attributes;
using CS2JS.DotNet;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Workspace;
using QUASADEX.Commands.Database.Parameters;
using CS2JS.JavaScript;
using QUASADEX.UI.Models;

namespace Applications.Chat.Models
{
    partial class ContainerListingModel : ChatListingModel
    {
        /// <summary>
        /// Setting URI raises a property change, which OnPropertyChanged turns into a Refresh of
        /// the listing.
        /// </summary>
        [NotifyProperty]
        public partial string URI { get; set; }

        /// <summary>
        /// Records read for this listing are treated as ChatItemData.
        /// </summary>
        protected override Type RecordType => typeof(ChatItemData);

        public ContainerListingModel()
        {
        }

        protected override void OnInitialize()
        {
            // Only the first initialization starts loading; a model already past Initial keeps its
            // state.
            if (this.State is Initial)
            {
                this.SetState(new Loading());
            }
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case nameof(URI):
                    this.Refresh();
                    break;
            }
        }

        protected override object CreateReadRequest()
        {
            ChatReadCommand request = new ChatReadCommand();
            request.LogicalPath = this.URI;
            // Pagination is always attached; with no current page item, skip and top keep the
            // defaults of RecordSetPaginationParameters.
            request.Pagination = new RecordSetPaginationParameters();

            // The current page item carries offset and size, e.g. Offset 40 and Fetch 20 skip 40
            // records and ask for the next 20, records 41 to 60.
            if (this.Table.CurrentItem != null)
            {
                request.Pagination.Skip = this.Table.CurrentItem.Offset;
                request.Pagination.Top = this.Table.CurrentItem.Fetch;
            }

            return request;
        }

        protected override void OnResultReceived(object result)
        {
            RecordSetDescriptor descriptor = result as RecordSetDescriptor;
            if (descriptor != null)
            {
                this.ApplyDescriptor(descriptor);
                return;
            }

            ChatReadResult readResult = result as ChatReadResult;
            if (readResult != null)
            {
                // Translation comes before the pagination is read, so ApplyPaginationResult sees
                // the translated pagination.
                readResult = ActionCommandManager.Translate(readResult);
                this.ApplyPaginationResult(readResult.Pagination);
                base.OnResultReceived(result);
                return;
            }

            base.OnResultReceived(result);
        }
        protected override TableViewModel ValidateTable()
        {
            var table = base.ValidateTable();
            // Rows are made clickable and clicks are routed to OnRowClicked.
            table.ClassName = "ChatListingTable";
            table.IsRowClickEnabled = true;
            table.EnableAutoGrid = true;
            table.RowClicked += this.OnRowClicked;
            return table;
        }

        private void OnRowClicked(object sender, EventArgs e)
        {
        }
        public override string GetItemURI(object usercontext)
        {
            switch (usercontext)
            {
                case ChatItemData item:
                    return null;
            }
            return base.GetItemURI(usercontext);
        }
    }
}
