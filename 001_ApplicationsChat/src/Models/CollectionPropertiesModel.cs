/*
 * Loads the properties of one collection for display: the load command asks the server for
 * "collection-properties" at URI, and OnResultLoad accepts only a CollectionProperties reply,
 * which it hands to SetRecordReceived. Saving is not supported and throws.
 */
using System;
using Applications.Chat.Data;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Models
{
    class CollectionPropertiesModel
        : PropertiesModel
    {
        protected override bool HasInstanceKey
        {
            get
            {
                return true;
            }
        }



        protected override Type RecordType
        {
            get
            {
                return typeof(CollectionProperties);
            }
        }


        public String URI { get; set; }

        protected override object CreateLoadCommand()
        {
            return new ChatReadCommand
            {
                ResultRequested = "collection-properties",
                LogicalPath = this.URI
            };
        }


        protected override Object CreateSaveCommand(bool creating)
        {
            throw new NotSupportedException();
        }






        /// <summary>
        /// Returns true only when the reply was a CollectionProperties record; any other result
        /// returns false without setting a record.
        /// </summary>
        protected override bool OnResultLoad(object argument)
        {
            var rc = false;
            var properties = argument as CollectionProperties;
            if (properties != null)
            {
                SetRecordReceived(properties);
                rc = true;
            }
            return rc;
        }


    }
}
