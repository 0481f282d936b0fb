using System;
using Applications.Chat.Data;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Models
{
    /// <summary>
    /// Asks for the status of the collection at URI when loading. Writing is not offered.
    /// </summary>
    partial class CollectionUnMountModel
        : ChatDialogContentModel
    {
        [NotifyProperty]
        public partial String URI { get; set; }

        protected override void OnEnterLoading()
        {
            SendRequest(new ChatReadCommand { LogicalPath = URI, ResultRequested = "collection-status" });
        }

        protected override void OnEnterWriting()
        {
            throw new NotSupportedException();
        }

    }
}
