/*
 * Exposes a list of collection templates as a record source; GetRecords returns the Templates list
 * itself, which stays null until assigned.
 */
using QUASADEX.Commands;
using System.Collections.Generic;

namespace Applications.Chat.Data
{
    public class CollectionTemplateCollection : RecordSource<CollectionTemplate>
    {
        public List<CollectionTemplate> Templates = null;

        ///////////////////////////////////////////////////////////////////////

        public override IEnumerable<object> GetRecords() => Templates;
    }
}
