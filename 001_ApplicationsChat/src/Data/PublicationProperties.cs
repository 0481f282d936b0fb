/*
 * Shared base fields for anything published in chat. ContactRecord and MessageHeader inherit them,
 * so their tables reuse the same column set, and each subclass adds its own columns after these.
 */
using System.Collections.Generic;
using Common;


namespace Applications.Chat.Data
{
    // details for a chat subject

    public class PublicationProperties
    {
        /// <summary>
        /// Actions holds untyped objects that are shown as row commands rather than as data, in a
        /// narrow leading column.
        /// </summary>
        [ColumnDescriptor(Css = "actions", IsRowCommand = true, ColumnWidth = "20px", RowCommandOrder = -100)] public List<object> Actions;
        [ColumnDescriptor("uri")] public string WorkspaceURI;
        [ColumnDescriptor("uri")] public string SubjectURI;
        [ColumnDescriptor] public string Kind;
        [ColumnDescriptor] public string CommonName;
        [ColumnDescriptor(Css = "chat-display-name", IsKey = true, ColumnWidth = "240px")] public string DisplayName;
        [ColumnDescriptor(Css = "text-resource")] public string Description;
        [ColumnDescriptor] public string Keywords;
        [ColumnDescriptor] public string LogoURI;
        [ColumnDescriptor] public string MainContentURI;
        [ColumnDescriptor] public string PublicationIdentifier;
        [ColumnDescriptor] public string PublicationContentKey;
        [ColumnDescriptor(Css = "chat-item-author")] public string Author;
        [ColumnDescriptor(Css = "datetime-minutes", IsKey = true)] public string PublicationTime;
        [ColumnDescriptor] public string ContentKey20;
        [ColumnDescriptor] public AccessControlCollection AccessControl;
        /// <summary>
        /// Repositories is a UriCollection, a record source of URI items. It is a key column,
        /// alongside DisplayName and PublicationTime.
        /// </summary>
        [ColumnDescriptor(IsKey = true)] public UriCollection Repositories;
    }
}
