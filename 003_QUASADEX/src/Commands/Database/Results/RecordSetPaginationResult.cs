/*
 * Carries the paging window (Skip, Top) and the Total row count for a record set, plus column
 * headers and flags telling whether filtering or sorting was applied.
 */
using System.Collections.Generic;

using QUASADEX.Attributes;

namespace QUASADEX.Commands.Database.Results
{
    public class ColumnHeaderDescriptor
    {
        public string Label;
        public string Key;
        public bool Sortable;
    }

    [HtmlConverter("DatabaseToHtmlConverter")]
    public class RecordSetPaginationResult
    {
        public int Skip;
        public int Top;
        public int Total;

        /// column presentation information
        public List<ColumnHeaderDescriptor> Columns;

        public bool IsFiltered;
        public bool IsSorted;
    }
}
