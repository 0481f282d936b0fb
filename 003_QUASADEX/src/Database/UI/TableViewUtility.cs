/*
 * Copies data between record-set objects and a TableViewModel through extension methods.
 * DescriptorToTable sets up columns, CollectionToTable replaces the rows, and the
 * PaginationToTable overloads push sort and paging state in. PaginationFromTable reads that state
 * back out. Each bool method returns false and does nothing when its guarded argument is null.
 */
using System.Collections.Generic;

using DORSANIA.Controls.Pagination;
using DORSANIA.Model;

using QUASADEX.Commands.Database;
using QUASADEX.Commands.Database.Parameters;
using QUASADEX.Commands.Database.Results;

namespace QUASADEX.Database.UI
{
    public static class TableViewUtility
    {
        /// <summary>
        /// Returns false without touching the table when descriptor is null. The table itself is
        /// not checked, and descriptor.Columns must be non-null for the loop.
        /// </summary>
        public static bool DescriptorToTable(this TableViewModel table, RecordSetDescriptor descriptor, string resourceprefix = null)
        {
            bool result = false;

            if (descriptor != null)
            {
                table.DataSetName = descriptor.DataSetName;

                // ViewMode is only overwritten when the descriptor specifies one.
                if (descriptor.ViewMode != null)
                {
                    table.ViewMode = descriptor.ViewMode;
                }

                // Only turns auto-grid on; a false descriptor value leaves the table's setting as
                // it was.
                if (descriptor.EnableAutoGrid)
                {
                    table.EnableAutoGrid = true;
                }

                foreach (var c in descriptor.Columns)
                {
                    // DataPrefix, DataName, HeaderTemplate, IsAggregate, IsComputed, Mapping and
                    // Actions are not transferred to the table column.
                    var item = table.AddColumn(c.Name);

                    item.IsVisible = c.IsVisibleByDefault;
                    item.IsSortable = c.IsSortable;
                    item.IsDetailHidden = c.IsDetailHidden;
                    // Without a MemberPath, the column name doubles as the data path.
                    item.Path = c.MemberPath ?? c.Name;
                    item.ResourceKey = c.CellTemplate;
                    item.CellStyle = c.CellStyle;
                    item.CellClassName = c.CellClassName;
                    item.TextAlign = c.TextAlign;
                    item.Width = c.Width;
                    item.GridSection = c.GridSection;
                    item.Position = c.Position;

                    // With a prefix, the label becomes a resource placeholder and c.Label is
                    // ignored: prefix "Orders" and column "Total" give "{Orders.Total.Label}".
                    if (resourceprefix == null)
                    {
                        item.Label = c.Label ?? c.Name;
                    }
                    else
                    {
                        item.Label = "{" + resourceprefix + "." + c.Name + ".Label}";
                    }
                }

                result = true;
            }

            return result;
        }
        /// <summary>
        /// Checks table but not pgr. IsSorted comes from the table's current SortingKey rather than
        /// pgr.IsSorted, so sort state must reach the table first, for example through the
        /// parameters overload. pgr.Columns is not used.
        /// </summary>
        public static bool PaginationToTable(this TableViewModel table, RecordSetPaginationResult pgr, object expander = null, object menubutton = null)
        {
            bool result = false;

            if (table != null)
            {
                table.SetPagination(new PaginationParameters
                {
                    Top = pgr.Top,
                    Skip = pgr.Skip,
                    Total = pgr.Total,
                    IsFiltered = pgr.IsFiltered,
                    IsSorted = table.SortingKey != null,
                    ExpanderContent = expander,
                    CanSelectColumns = true,
                    MenuButton = menubutton
                });

                result = true;
            }

            return result;
        }
        public static bool PaginationToTable(this TableViewModel table, RecordSetPaginationParameters pgp)
        {
            bool result = false;

            if (table != null)
            {
                // Skip 40 and Top 20 become Offset 40 and Fetch 20; PaginationFromTable maps them
                // back the same way.
                table.SortingKey = pgp.SortingKey;
                table.SortDescending = pgp.SortDescending;

                table.SetPaginationItem(new PaginationItem
                {
                    Offset = pgp.Skip,
                    Fetch = pgp.Top
                });

                result = true;
            }

            return result;
        }
        public static bool CollectionToTable(this TableViewModel table, IEnumerable<object> collection)
        {
            bool result = false;

            if (table != null)
            {
                // Rows are cleared inside the BeginUpdate/EndUpdate pair, so a null collection
                // leaves the table empty rather than unchanged.
                table.BeginUpdate();
                
                // clear to start from the beginning
                table.Clear();

                if (collection != null)
                {
                    foreach (var item in collection)
                    {
                        table.AddRow(item);
                    }
                }

                table.EndUpdate();

                result = true;
            }

            return result;
        }

        public static RecordSetPaginationParameters PaginationFromTable(this TableViewModel table)
        {
            // A new object is returned even for a null table, with Skip and Top 0 and no sorting
            // key. Skip and Top also stay 0 when the table has no CurrentItem.
            var pagination = new RecordSetPaginationParameters();

            if (table != null)
            {
                pagination.SortingKey = table.SortingKey;
                pagination.SortDescending = table.SortDescending;

                var item = table.CurrentItem;

                if (item != null)
                {
                    pagination.Top = item.Fetch;
                    pagination.Skip = item.Offset;
                }
            }

            return pagination;
        }
    }
}
