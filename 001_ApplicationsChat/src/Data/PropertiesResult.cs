using System.Collections.Generic;
using QUASADEX.Commands;


namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for a properties result
    /// 
    /// This is a dummy structure so that properties results can be specified as a
    /// disucssion "response type" used by the UILog. DO NOT USE THIS STRUCTURE 
    /// FOR TRANSFERRING PROPERTIES.
    /// </summary>
    public class PropertiesResult : RecordSource<FileProperties>
    {
        /// <summary>
        /// Unlike ManifestCollection, Items starts null here, so GetRecords can return null.
        /// </summary>
        public List<FileProperties> Items;
        public override IEnumerable<object> GetRecords() => Items;
    }
}
