/*
 * Renders one row of a table model into its Parent element, taking its data from a RowViewModel
 * DataContext and reading view options from the row's Parent model. Render applies the row class
 * and style, optionally hooks a click handler, then builds either one td per selected column or a
 * grid of div sections. Both paths end in BindCell, which records a CellModel in rowmodel.Cells
 * when the table is dynamically bound. Commands passing through are stamped with the row object
 * before the base handler sees them.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Model;
using DORSANIA.DataBindings;
using DORSANIA.Attributes;
using DORSANIA.Commands;

namespace DORSANIA.Controls.Table
{
    public class RowViewControl : Control
    {
        public RowViewControl()
            : base()
        {
        }

        protected override void Render()
        {
            AssociateWithParent();
            var dataContext = DataContext;
            // Any other DataContext, including null, renders nothing beyond the parent
            // association.
            if(dataContext is RowViewModel)
            {
                var rowmodel = (RowViewModel)dataContext;
                ApplyRowStyle(rowmodel);
                if(rowmodel.Parent.IsRowClickEnabled)
                {
                    // The lambda captures this rowmodel, so a click reports the row that was
                    // rendered through the owning model's OnRowClicked.
                    Parent.addEventListener("click", () => rowmodel.Parent.OnRowClicked(rowmodel));
                }
                switch(rowmodel.Parent.ViewMode)
                {
                case "table":
                // Any ViewMode other than "grid", null included, falls through to the table
                // layout.
                default:
                    RenderTable(rowmodel);
                    break;
                case "grid":
                    RenderGrid(rowmodel);
                    break;
                }
            }
        }

        private void RenderGrid(RowViewModel rowmodel)
        {
            Element e;
            Element header = null;
            Element footer = null;

            foreach (ColumnModel column in rowmodel.Parent.SelectedColumns)
            {
                Element parent = null;
                // Unlike the table layout, a column gets no element here unless it has a value for
                // this row or is marked GridShowAlways.
                if(column.GridShowAlways || CellBindingFactory.HasValue(column, rowmodel.Row))
                {
                    e = RTE.document.createElement("div");
                    e.setAttribute("class","TableGridRow");
                    switch(column.GridSection)
                    {
                    case "header":
                        // The header div is created on first use and appended to Parent at that
                        // moment, so it sits among its siblings where the first header column
                        // falls; later header columns go into the same div.
                        if(header == null)
                        {
                            header = RTE.document.createElement("div");
                            header.setAttribute("class", "TableGridHeader");
                            Parent.appendChild(header);
                        }
                        header.appendChild(e);
                        break;
                    case "footer":
                        if(footer == null)
                        {
                            footer = RTE.document.createElement("div");
                            footer.setAttribute("class","TableGridFooter");
                            Parent.appendChild(footer);
                        }
                        footer.appendChild(e);
                        break;
                    case "property":
                        var group = RTE.document.createElement("div");
                        group.setAttribute("class", "TableGridProperty");

                        var gl = RTE.document.createElement("div");
                        gl.setAttribute("class","TableGridLabel");
                        parent = gl;
                        // e is replaced by a fresh div without the TableGridRow class. Only this
                        // case sets parent, so property columns are the only ones that get a
                        // label.
                        e = RTE.document.createElement("div");
                        group.appendChild(gl);
                        group.appendChild(e);
                        Parent.appendChild(group);
                        break;
                    case "left":
                    case "right":
                        // The section name doubles as the CSS float value, giving float: left or
                        // float: right.
                        e.setAttribute("style","float: " + column.GridSection);
                        Parent.appendChild(e);
                        break;
                    default:
                        Parent.appendChild(e);
                        break;
                    }

                    if(parent != null)
                    {
                        ContentPresenter sub0 = new ContentPresenter();
                        sub0.Content =  CellBindingFactory.GetColumnLabel(column);
                        sub0.Parent = parent;
                    }

                    BindCell(e, column, rowmodel);
                }
            }
        }

        private void RenderTable(RowViewModel rowmodel)
        {
            // Every selected column yields exactly one td, in SelectedColumns order, even when the
            // row has no value for it.
            foreach(ColumnModel column in rowmodel.Parent.SelectedColumns)
            {
                Element td = RTE.document.createElement("td");
                ApplyContainerAttribute(td, "style", column.ContainerStyle);
                ApplyContainerAttribute(td, "class", column.ContainerClassName);
                Parent.appendChild(td);
                BindCell(td, column, rowmodel);
            }
        }

        private void BindCell(Element e, ColumnModel model, RowViewModel rowmodel)
        {
            if(rowmodel.Parent.IsDynamicallyBound)
            {
                CellModel cm = CellBindingFactory.BindDynamic(e,
                    model, rowmodel.Row);
                // Dynamic cells are collected in rowmodel.Cells; static ones are not tracked by
                // this control.
                rowmodel.Cells.Add(cm);
            }
            else
            {
               CellBindingFactory.BindStatic(e, model, rowmodel.Row);
            }
        }

        protected override bool ExecuteCommand(object command, object parameter)
        {
            bool handled;
            var row = DataContext as RowViewModel;
            if(row != null)
            {
                var tableCellCommand = command as TableControlCellCommand;
                if(tableCellCommand != null)
                {
                    // A TableControlCellCommand always gets this row, overwriting any earlier Row.
                    // Other commands receive the row as UserContext only when none is set.
                    tableCellCommand.Row = row.Row;
                }
                else
                {
                    var cell = command as Command;
                    if(cell != null)
                    {
                        if(cell.UserContext == null)
                        {
                            cell.UserContext = row.Row;
                        }
                    }
                }
            }
            handled = base.ExecuteCommand(command, parameter);
            return handled;
        }

        private void ApplyRowStyle(RowViewModel rowmodel)
        {
            string s;
            s = rowmodel.Parent.RowClassProperty;
            if(s != null)
            {
                string v;
                if(s == ".")
                {
                    // The special value "." uses the runtime type name of the row object, so a row
                    // of class Order gets class="Order"; any other value is read as a binding path
                    // on the row.
                    v = rowmodel.Row.GetType().Name;
                }
                else
                {
                    v = (string)BindingFactory.CreateBinding(rowmodel.Row, s).Read();
                }
                if(v != null)
                {
                    // setAttribute replaces the whole class attribute of Parent; a null result
                    // leaves the existing attribute in place.
                    Parent.setAttribute("class", v);
                }
            }
            s = rowmodel.Parent.RowStyleProperty;
            if(s != null)
            {
                string v = (string)BindingFactory.CreateBinding(rowmodel.Row, s).Read();
                if(v != null)
                {
                    Parent.setAttribute("style", v);
                }
            }
        }

        private void ApplyContainerAttribute(Element e, string name, string value)
        {
            // Empty values are skipped, so columns without ContainerStyle or ContainerClassName
            // leave the td free of empty attributes.
            if(!Utility.IsEmptyString(value))
            {
                e.setAttribute(name, value);
            }
        }
    }
}
