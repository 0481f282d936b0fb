/*
 * Plain field bag with no behaviour: Skip, Top and Total counts, four boolean flags and two
 * untyped content objects. Unset fields default to 0, false and null.
 */
using CS2JS;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Extensions;

using DORSANIA.Controls;
using DORSANIA.Styles;
using DORSANIA.Commands;

namespace DORSANIA.Controls.Pagination
{
    public class PaginationParameters
    {
        public int Skip;
        public int Top;
        public int Total;
        public bool IsFiltered;
        public bool IsSorted;
        public bool CanSelectColumns;
        public bool CanDownloadData;
        public object ExpanderContent;
        public object MenuButton;
    }
}
