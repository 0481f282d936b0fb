/*
 * Describes an attachment by its publication reference and builds its address by appending the
 * publication identifier to the base URI, e.g. base "files/" and identifier "42" give "files/42".
 */
using System.Dynamic;




using System.Runtime.CompilerServices;

using QUASADEX.UI;

using QUASADEX.UI.Models.Abstract;

using CS2JS.JavaScript;

using DORSANIA;

using DORSANIA.Model;


using Applications.Chat.Data;

using DORLERIA.Publications.Data;

namespace Applications.Chat.Models
{
    internal class AttachmentModel
    {
        public string BaseURI { get; }
        public PublicationReference Reference { get; }
        public string URI { get; }

        public AttachmentModel(string baseuri, PublicationReference pubref)
        {
            this.BaseURI = baseuri;
            this.Reference = pubref;
            this.URI = BaseURI + pubref.PublicationIdentifier;
        }
    }
}
