/*
 * Holds one contact keyed by its UPN and filled in from a record. A model built by a selection
 * list receives its record through ApplyRecord and goes straight to Loaded; otherwise
 * initialization sends a contact-lookup for the UPN and enters Loaded when the reply completes.
 * Setting UPN splits it into a display name and key fragment and decides IsTrustedName, which in
 * turn picks CssClass; setting Record replaces the display name and icon from the record's Kind.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using DORSANIA.Model;
using Applications.Chat.Data;
using QUASADEX.UI.Models.Abstract;

namespace Applications.Chat.Models
{
    /// <summary>
    /// Implements contact elements in a contact list.
    /// </summary>
    partial class ContactModel
        : InteractiveStatefulModel
    {

        /// <summary>
        /// Lookup in progress; entering it sends the contact-lookup request.
        /// </summary>
        class Inquiry : StateBase
        {

        }

        /// <summary>
        /// Record present; entering it clears the view template.
        /// </summary>
        class Loaded : StateBase
        {

        }


        [NotifyProperty]
        public partial String UPN { get; private set; }

        [NotifyProperty]
        public partial String DisplayName { get; private set; }

        /// <summary>
        /// First seven characters of the second item that Utility.SplitPath yields for the UPN;
        /// stays unset when the UPN has only one item.
        /// </summary>
        [NotifyProperty]
        public partial String KeyID7 { get; private set; }



        /// <summary>
        /// True only when the UPN splits into exactly one item; a null UPN, or one with more items,
        /// makes it false.
        /// </summary>
        [NotifyProperty]
        public partial bool IsTrustedName { get; private set; }

        public bool IsWildName
        {
            get
            {
                return !IsTrustedName;
            }
        }


        /// <summary>
        /// Always false.
        /// </summary>
        public bool HasPrivateKey
        {
            get
            {
                return false;
            }
        }


        [NotifyProperty]
        public partial String CssClass { get; private set; }

        [NotifyProperty]
        protected partial ContactRecord Record { get;  set; }

        /// <summary>
        /// Icon resource from the record kind using text replacement,
        /// like:
        /// 
        /// '{CHAT.R.ContactChat.Icon}'
        /// </summary>
        [NotifyProperty]
        public partial Object Icon { get; private set; }




        /// <summary>
        /// Null until a record has been loaded.
        /// </summary>
        public String WorkspaceURI
        {
            get
            {
                return Record?.WorkspaceURI;
            }
        }


        /// <summary>
        /// Starts with the default style, icon and working template; no request is sent until the
        /// model is initialized.
        /// </summary>
        public ContactModel(string upn)
        {
            CssClass = "ContactControl";

            Icon = new TextResourceModel("{CHAT.R.UserManifest.Icon}");

         
            Template = "working";

            UPN = upn;
        }





        /// <summary>
        /// Re-queries the server only from Initial or Loaded, so a lookup that is already in
        /// progress is not started twice.
        /// </summary>
        public void Refresh()
        {
            if (State is Initial || State is Loaded)
            {
                SetState(new Inquiry());
            }
        }


        /// <summary>
        /// Starts the lookup only for a model still in Initial that has a UPN and no record; a
        /// model that got its record through ApplyRecord is already Loaded and skips this without a
        /// warning.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            if (State is Initial)
            {
                if (Record == null && UPN != null)
                {
                    SetState(new Inquiry());
                }
                else
                {
                    Warning("@OnInitialize insufficient (" + Record + "," + UPN + ")!");
                }
            }
        }


        /// <summary>
        /// Attaching a control initializes the model, which can start the lookup.
        /// </summary>
        protected override void OnControlAttached()
        {
            base.OnControlAttached();
            this.Initialize();
        }


        protected override void EnterState(InteractiveStatefulModel.StateBase snew)
        {
            base.EnterState(snew);
            if (snew is Inquiry)
            {
                SendInquiryRequest();

                Template = "working";
            }
            else
            if (snew is Loaded)
            {
                Template = null;
            }
        }
        /// <summary>
        /// Stores a record only during Inquiry; the move to Loaded follows in OnResultComplete.
        /// </summary>
        protected override void OnResultReceived(Object result)
        {
            var record = result as ContactRecord;
            if (record != null && (State is Inquiry))
            {
                this.Record = record;
            }
            else
            {
                base.OnResultReceived(result);
            }
        }


        protected override void OnResultComplete()
        {
            base.OnResultComplete();
            if (State is Inquiry)
            {
                SetState(new Loaded());
            }
        }



        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                case "UPN":
                    OnUPNChanged();
                    break;
                case "Record":
                    OnRecordChanged();
                    break;
                case "IsTrustedName":
                    Trace("M4693-09: IsTrustedName := " + IsTrustedName);
                    // Trusted names get the ContactTrustedName class and all others
                    // ContactAnonymousName, both alongside ContactControl.
                    CssClass = IsTrustedName ? "ContactControl ContactTrustedName" : "ContactControl ContactAnonymousName";
                    break;
                case "CssClass":
                    Trace("CssClass := " + CssClass);
                    break;
            }
       }





        /// <summary>
        /// Walks the items of the split UPN: the first becomes DisplayName and the second gives
        /// KeyID7, while later items are only counted. For example, two items give a DisplayName
        /// from the first, a seven-character KeyID7 from the second and IsTrustedName false.
        /// </summary>
        public void OnUPNChanged()
        {
            int index = 0;
            if (UPN != null)
            {
                foreach (var item in Utility.SplitPath(UPN))
                {
                    switch (index)
                    {
                        case 0:
                            DisplayName = item;
                            break;
                        case 1:
                            KeyID7 = item.Substring(0, 7);
                            break;
                    }
                    ++index;
                }
            }
            IsTrustedName = index == 1;
        }



        /// <summary>
        /// Takes only a non-null record and only in Initial, and skips the server lookup by going
        /// straight to Loaded.
        /// </summary>
        public void ApplyRecord(ContactRecord record)
        {
            if (record != null && State is Initial)
            {
                this.Record = record;
                Trace("apply record:\n" + Utility.ToJSON(Record));
                SetState(new Loaded());
            }
        }


        /// <summary>
        /// Needs a record with a Kind, from which the icon resource key is built; Kind
        /// "UserManifest" gives back the constructor's default icon. Without a Kind the UPN-derived
        /// name and the current icon stay.
        /// </summary>
        void OnRecordChanged()
        {
            if (Record != null && Record.Kind != null)
            {
                DisplayName = Record.DisplayName;
                Icon = new TextResourceModel("{CHAT.R." + Record.Kind + ".Icon}");
            }
        }


        void SendInquiryRequest()
        {
            SendRequest(
                new ChatManifestCommand
                {
                    Action = "contact-lookup",
                    LogicalPath = this.UPN
                });
        }


    }
}
