/*
 * Plain holder of four auto-properties: the strings Caption and ClassName and the ints Offset and
 * Fetch. Unset values are null or 0.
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
    public class PaginationItem
    {
        public string Caption { get; set; }
        public string ClassName { get; set; }
        public int Offset { get; set; }
        public int Fetch { get; set; }
    }
}
