using System.Collections.Generic;
using QUASADEX.Commands;
using Common;

namespace Applications.Chat.Data
{
    /// <summary>
    /// List of status records for a collection of repositories
    /// to which the user has membership.
    /// </summary>
    public class RepositoryCollection : RecordSource<RepositoryConnectionStatus>
    {
        /// <summary>
        /// GetRecords enumerates only Status, never Actions. The empty constructor leaves both
        /// lists null.
        /// </summary>
        public List<object> Actions;
        public List<RepositoryConnectionStatus> Status;

        public RepositoryCollection()
        {
        }

        public override IEnumerable<object> GetRecords() => Status;
    }
}
