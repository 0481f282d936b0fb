/*
 * Shows the details of one contact together with the manifest items of its URI. The load command
 * asks for the "manifest" at URI; OnResultLoad passes a ContactRecord to SetRecordReceived and
 * turns a ManifestCollection into ManifestItems, warning on anything else. When the base Current
 * record changes, the header is rebuilt from the contact's display name. Saving throws.
 */
using System;
using Applications.Chat.Data;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using System.Collections.Generic;
using DORSANIA.Model;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Models
{
    partial class ContactDetailModel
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
                return typeof(ContactRecord);
            }
        }


        [NotifyProperty]
        public partial List<ManifestModel> ManifestItems { get; private set; }




        [NotifyProperty]
        public partial String URI { get; set; }

        public ContactDetailModel()
        {
            Header = new TextResourceModel("{CHAT.R.ContactDetail.Header}");
        }
        protected override Object CreateLoadCommand()
        {
            return new ChatReadCommand { LogicalPath = URI , ResultRequested = "manifest" };
        }


        /// <summary>
        /// Returns true only when the property model has a value.
        /// </summary>
        protected override bool OnPropertyModelCreated(DetailPropertyModel model)
        {
            return model.Value != null;
        }

        protected override Object CreateSaveCommand(bool creating)
        {
            throw new NotSupportedException();
        }


        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                case "Current":
                    OnCurrentChanged();
                    break;
            }
        }



        /// <summary>
        /// Returns whether the result was used: for a contact record, whatever SetRecordReceived
        /// reports; true for a manifest collection; false for anything else.
        /// </summary>
        protected override bool OnResultLoad(object argument)
        {
            Trace("M4379-10: @OnResultLoad [" + argument + "] ...");
            bool rc;
            if (argument is ContactRecord)
            {
                rc = SetRecordReceived(argument);
            }
            else
            {
                var resultset = argument as ManifestCollection;
                if (resultset != null)
                {
                    LoadManifestItems(resultset);

                    rc = true;
                }
                else
                {
                    Warning("W4379-11: result [" + argument + "] was not used.");
                    rc = false;
                }
            }
            return rc;
        }


        /// <summary>
        /// Uses the contact's display name followed by the header suffix resource when the current
        /// record is a contact with a name; otherwise restores the default header set in the
        /// constructor.
        /// </summary>
        void OnCurrentChanged()
        {
            var record =  base.Current as ContactRecord;
            if (record != null && record.DisplayName != null)
            {
                Header = new TextResourceModel(record.DisplayName +" {CHAT.R.ContactDetail.HeaderSuffix}");
            }
            else
            {
                Header = new TextResourceModel("{CHAT.R.ContactDetail.Header}");
            }
                   

        }


        /// <summary>
        /// Wraps each manifest item in a ManifestModel and assigns the finished list to
        /// ManifestItems at once, instead of filling the existing list.
        /// </summary>
        void LoadManifestItems(ManifestCollection mc)
        {
            var models = new List<ManifestModel>();
            foreach (var item in mc.Items)
            {
                models.Add(new ManifestModel(item));
            }
            ManifestItems = models;
        }
    }
}
