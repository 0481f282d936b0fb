/*
 * Maps a publication reference to a view model by its Relation: only "Attachment" yields a model,
 * an AttachmentModel built with the base URI; any other relation gives null.
 */
using System;
using System.Windows;

using CS2JS;

using DORSANIA;
using DORSANIA.Commands;


using DORLERIA.Publications.Data;

using Applications.Chat.Controls;

namespace Applications.Chat.UI
{
    static class PublicationReferenceConverter
    {
        public static Object GetReferenceModel(String baseuri, PublicationReference argument)
        {
            Object rv = null;

            switch (argument.Relation)
            {
                case "Attachment":
                    rv = new Models.AttachmentModel(baseuri, argument);
                    break;
            }

            return rv;
        }
    }
}
