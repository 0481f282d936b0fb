using QUASADEX.Commands;
using System.Collections.Generic;
using DORLERIA.Security.Data;

namespace Applications.Chat.Data
{
    public class SecurityContainerCollection : RecordSource<SecurityContainerResult>
    {
        /// <summary>
        /// SecurityContainerResult comes from DORLERIA.Security.Data. The list stays null until
        /// assigned.
        /// </summary>
        public List<SecurityContainerResult> Containers;

        ///////////////////////////////////////////////////////////////////////

        public override IEnumerable<object> GetRecords() => Containers;
    }
}
