/*
 * Record source over security status results from the DORLERIA security data types; GetRecords
 * returns Results unchanged.
 */
using QUASADEX.Commands;
using System.Collections.Generic;
using DORLERIA.Security.Data;

namespace Applications.Chat.Data
{
    public class SecurityStatusCollection : RecordSource<SecurityStatusResult>
    {
        public List<SecurityStatusResult> Results;
        public override IEnumerable<object> GetRecords() => Results;
    }
}
