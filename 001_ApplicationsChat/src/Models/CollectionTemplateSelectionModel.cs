/*
 * Template picker that lists collection templates from the server with a collection-templates
 * status command. The selection key is the TemplateKey property, named by KeyPropertyName; a
 * lookup request sends the current TemplateKey, while a full listing sends none.
 */
using CS2JS.JavaScript;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Data;
using CS2JS.Attributes;

namespace Applications.Chat.Models
{
    partial class CollectionTemplateSelectionModel
        : SelectionModel
    {
        /// <summary>
        ///  Must override to the data member name
        /// </summary>
        public override string KeyPropertyName
        {
            get
            {
                return "TemplateKey";
            }
        }

        [NotifyProperty]
        public partial string TemplateKey { get; set; }

        public CollectionTemplateSelectionModel()
        {
            Verbose = true;
            IsEnabled = true;


        }


        protected override object CreateReadRequest(bool lookup)
        {

            var rc = new ChatStatusCommand
            {
                Action = "collection-templates",
                TemplateKey = lookup ? this.TemplateKey : null
            };

            return rc;
        }
    }
}
