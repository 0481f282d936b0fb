/*
 * Builds a list of filter entries fluently: each WithFilter or WithHiddenFilter call appends one
 * entry to Filters and returns the same instance, so calls chain and entries keep call order.
 */
using System.Collections.Generic;

namespace QUASADEX.Commands.Database.Parameters
{
    public class RecordSetFilteringParameters
    {
        public List<RecordSetFilterArgument> Filters = new List<RecordSetFilterArgument>();

        public RecordSetFilteringParameters WithFilter(string property, string condition, bool hidden = false)
        {
            return this.WithFilter(new RecordSetFilterArgument { Property = property, Condition = condition, IsHidden = hidden });
        }

        public RecordSetFilteringParameters WithHiddenFilter(string property, string condition)
        {
            return this.WithFilter(new RecordSetFilterArgument { Property = property, Condition = condition, IsHidden = true });
        }
        
        /// <summary>
        /// Duplicates are not checked, so adding the same property twice yields two entries.
        /// </summary>
        private RecordSetFilteringParameters WithFilter(RecordSetFilterArgument argument)
        {
            this.Filters.Add(argument);
            return this;
        }
    }
}
