using System.Collections.Generic;
using QUASADEX.Commands;


namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for a collection of FileUploadResult objects.
    /// </summary>
    public class FileUploadResultCollection : RecordSource<FileUploadResult>
    {
        /// <summary>
        /// GetRecords returns this list directly, so a null Files means null records.
        /// </summary>
        public List<FileUploadResult> Files;
        public override IEnumerable<object> GetRecords() => Files;
    }
}
