/*
 * Backs the column selection dialog: it builds a nested, dynamically bound table whose rows are
 * the parent table's ColumnModel objects themselves, showing each label, an IsVisible checkbox and
 * a hidden Name column. Edits therefore touch the parent's columns directly, and Save asks the
 * parent to apply the resulting selection.
 */
using CS2JS.Attributes;
using CS2JS.DotNet;

namespace DORSANIA.Model
{
    internal partial class ColumnSelectionModel:ObservableObject
    {
        [NotifyProperty]
        public partial string ClassName { get; set;}
        protected TableViewModel Columns { get; private set;}
        [NotifyProperty]
        public partial object Header { get; private set;}
        public TableViewModel Parent { get; private set;}

        public ColumnSelectionModel(TableViewModel parent)
        {
        Parent = parent;
        Header = new TextResourceModel("{DORSANIA.Model.ColumnSelectionModel.Header} "+parent.Label);
        ClassName = "ColumnSelectionControl "+parent.DialogClassName;
        Columns = new TableViewModel();
        Columns.IsDynamicallyBound = true;
        Columns.ClassName = parent.ClassName;
        // add hard-wired display options.
        ColumnModel c = Columns.AddColumn("Label","resourcetext");
        c.IsSortable = false;
        c = Columns.AddColumn("IsVisible","checkbox","50px");
        c.IsSortable = false;
        // hide the id column.        
        c = Columns.AddColumn("Name");
        c.IsVisible = false;
        Load();
        }

        public void Load()
        {
        Columns.BeginUpdate();
        // Columns flagged IsDetailHidden are left out of the list, so the user cannot toggle them
        // here.
        foreach(ColumnModel c in Parent.AllColumns){
          if(c.IsDetailHidden==false){
            Columns.AddRow(c);
          }
        }
        Columns.EndUpdate();
        }

        public void Save()
        {
        // write cached content back on the parent.
        Parent.ApplyColumnSelection();
        }

        public void SelectAll()
        {
        // Unlike Load, this includes detail-hidden columns, and it does not call Save.
        foreach(ColumnModel col in Parent.AllColumns){
          col.IsVisible = true;
        }
        }
    }
}
