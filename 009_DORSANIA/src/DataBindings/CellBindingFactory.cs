/*
 * Builds the content of a table cell from a column and a row object. BindDynamic wraps both in a
 * new CellModel, while BindStatic reads the column's path from the row once and stores the result
 * on the column itself. Both then render the column's template into the cell element through a
 * ContentPresenter. Both set column.Row only while rendering runs and reset it in finally. A
 * single ColumnModel can therefore be reused for every row without keeping values from the last
 * one.
 */
using DORSANIA.Controls;
using DORSANIA.Model;
using DORSANIA.Templates;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.DataBindings
{
    static class CellBindingFactory
    {
        public static CellModel BindDynamic(Element e, ColumnModel column, object row)
        {
            CellModel r;

            try
            {
                // The CellModel keeps its own column and row, so it stays tied to this row after
                // column.Row is reset below.
                r = new CellModel(column, row);

                ControlManager.AssociateWithCell(e, r);

                // Row is set just before rendering so the template can reach the current row, and
                // the finally block clears it even if rendering throws.
                column.Row = row;
                RenderPresentation(e, r, column.GetTemplate());
            }
            finally
            {
                column.Row = null;
            }

            return r;
        }

        public static void BindStatic(Element e, ColumnModel column, object row)
        {
            try
            {
                // The binding is created only to read the current value and is then dropped, so
                // later changes on the row do not reach this cell.
                column.Value = BindingFactory.CreateBinding(row, column.Path).Read();

                ControlManager.AssociateWithCell(e, column);

                column.Row = row;
                RenderPresentation(e, column, column.GetTemplate());
            }
            finally
            {
                // The shared column goes back to having no Value and no Row, so the next
                // BindStatic call starts clean.
                column.Value = null;
                column.Row = null;
            }
        }

        /// <summary>
        /// A non-empty Label becomes a TextResourceModel, an empty Label "" gives null (no header
        /// text), and a null Label falls back to the column Name.
        /// </summary>
        public static object GetColumnLabel(ColumnModel column)
        {
            object r;

            if (column.Label != null)
            {
                if ("" != (string)column.Label)
                {
                    r = new TextResourceModel((string)(column.Label));
                }
                else
                {
                    r = null;
                }
            }
            else
            {
                r = column.Name;
            }

            return r;
        }

        public static bool HasValue(ColumnModel column, object row)
        {
            bool r;

            // Any non-null result counts as a value, including an empty string or 0; only null
            // gives false.
            object v = BindingFactory.CreateBinding(row, column.Path).Read();
            r = v != null;

            return r;
        }

        private static void RenderPresentation(Element e, object model, DataTemplate template)
        {
            var cc = new ContentPresenter();
            cc.Template = template;
            cc.Content = model;
            cc.Parent = e;
        }
    }
}
