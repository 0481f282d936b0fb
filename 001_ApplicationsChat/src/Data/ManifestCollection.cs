using QUASADEX.Commands;
using System.Collections.Generic;



namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for a manifest
    /// 
    /// This is a dummy structure so that Manifest results can be specified as a
    /// disucssion "response type" used by the UILog. DO NOT USE THIS STRUCTURE 
    /// FOR TRANSFERRING MANIFEST CONTENT.
    /// </summary>
    public class ManifestCollection : RecordSource<ManifestResult>
    {
        public string URI = null;
        /// <summary>
        /// Items starts as an empty list, so GetRecords does not yield null unless Items is
        /// reassigned. URI starts null.
        /// </summary>
        public List<ManifestResult> Items = new List<ManifestResult>();

        ///////////////////////////////////////////////////////////////////////

        public override IEnumerable<object> GetRecords() => Items;
    }
}
