/*
 * Describes a single file's metadata. Its ColumnDescriptor attributes cover the URI, the size
 * text, the two times and the author. The raw byte count FileSize sits beside FileSizeRID, which
 * is right-aligned.
 */
using QUASADEX.Commands;
using System;
using System.Collections.Generic;
using Common;

namespace Applications.Chat.Data
{
    /// <summary>
    /// Details about a file
    /// </summary>
    public class FileProperties
    {
        public List<object> Actions;
        [ColumnDescriptor("uri")] public string URI;
        public long FileSize;
        [ColumnDescriptor(Classes = "right")] public string FileSizeRID;
        [ColumnDescriptor("shortdatetime")] public DateTime CreationTime;
        [ColumnDescriptor("shortdatetime")] public DateTime ChangeTime;
        [ColumnDescriptor("contact-view")] public string Author;
        public string ContentType;
        public string ContentTemplate;
    }
}
