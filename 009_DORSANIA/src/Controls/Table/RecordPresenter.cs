/*
 * Shows a single record as a two-column name/value table: a fixed header row, then one row per
 * visible field in the 'container' tbody, with the label from CellBindingFactory and the value
 * bound statically to DataContext. UpdateView rebuilds those rows whenever Fields or DataContext
 * changes and after rendering. It does nothing until DataContext, Parent, Fields and the container
 * element are all present, so property changes that arrive before rendering have no effect.
 * Commands passing through get the record as their UserContext.
 */
using System.Collections.Generic;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Model;
using DORSANIA.Attributes;
using DORSANIA.DataBindings;

namespace DORSANIA.Controls.Table
{
    [ControlTemplate(@"
        <div class='.'>
            <table class='{binding element=this,path=ClassName}'>
                <tbody>
                    <tr>
                        <th class='RecordPresenterFieldLabelHeader'>
                            {DORSANIA.R.RecordPresenter.NameLabel}
                        </th>
                        <th>
                            {DORSANIA.R.RecordPresenter.ValueLabel}
                        </th>
                    </tr>
                </tbody>
                <tbody name='container' />
            </table>
        </div>
    ")]
    [DataTemplate(typeof(ColumnModel), @"
        <ContentPresenter Content='{Value}' />
    ")]
    public partial class RecordPresenter : LayoutControl
    {
        [NotifyProperty]
        public partial string ClassName{get;set;}
        [NotifyProperty]
        public partial List<ColumnModel> Fields{get;set;}

        public RecordPresenter()
            : base()
        {
        }

        protected override bool ExecuteCommand(object command, object parameter)
        {
            var cell = command as DORSANIA.Commands.Command;
            // Only a missing UserContext is filled in; one already set on the command is left
            // untouched before the command goes on to the base handler.
            if(cell != null && cell.UserContext == null)
            {
                cell.UserContext = DataContext;
            }
            return base.ExecuteCommand(command, parameter);
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            if(name == "Fields")
            {
                UpdateView();
            }
            else if(name == "DataContext")
            {
                UpdateView();
            }
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            UpdateView();
        }

        private void UpdateView()
        {
            if(DataContext != null && Parent != null)
            {
                if(Fields != null)
                {
                    var table = TryGetElement("container");
                    if(table != null)
                    {
                        // Existing rows are removed first, so repeated updates replace the field
                        // rows instead of appending duplicates; the header tbody is separate and
                        // stays.
                        table.clearNode();
                        foreach(ColumnModel field in Fields)
                        {
                            // Fields flagged IsDetailHidden get no row at all, so the table can
                            // list fewer rows than Fields holds.
                            if(!field.IsDetailHidden)
                            {
                                Element tr = table.ownerDocument.createElement("tr");
                                tr.setAttribute("class", "TableRowHighlighter");
                                table.appendChild(tr);
                                object binding = CellBindingFactory.GetColumnLabel(field);
                                Element td2 = table.ownerDocument.createElement("td");
                                td2.setAttribute("class", "RecordPresenterFieldLabel");
                                tr.appendChild(td2);
                                ContentPresenter sub1 = new ContentPresenter();
                                sub1.Content = binding;
                                sub1.Parent = td2;
                                Element td = table.ownerDocument.createElement("td");
                                tr.appendChild(td);
                                
                                // The value cell is bound statically to the whole DataContext,
                                // which is the record itself, rather than to a separate row
                                // object.
                                CellBindingFactory.BindStatic(td, field, DataContext);
                            }
                        }
                    }
                }
            }
        }
    }
}
