/*
 * Exposes one property of a row object as an observable cell value: the constructor copies the
 * column-named property into Value, and each later change to Value is written back to the row at
 * once through Save.
 */
using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript;

namespace DORSANIA.Model
{
    public partial class CellModel:ObservableObject
    {
        private bool _initialized;
        private bool _modified;
        [NotifyProperty]
        public partial object Value { get; set; }
        public ColumnModel Column { get; private set; }
        public object Row { get; private set; }

        public CellModel(ColumnModel column,object row)
        {
        Column    = column;
        Row       = row;
        Value     = Utility.ReadObjectProperty(Row, Column.Name);
        _initialized = true;
        }

        public void Save()
        {
        if(_modified)
        {
          Utility.WriteObjectProperty(Row, Column.Name, Value);
          _modified = false;
        }
        }

        protected override void OnPropertyChanged(string name)
        {
        base.OnPropertyChanged(name);
        switch(name){
          case "Value" :
            // False while the constructor assigns Value, so loading the initial value does not
            // mark the cell modified.
            if(_initialized){
              _modified = true;
              Save();
            }break;
        }
        }
    }
}
