using System.Collections.Generic;

namespace DORSANIA.Model
{
    /// <summary>
    /// Pairs a data row with its table; Cells exists only for dynamically bound tables and is null
    /// otherwise.
    /// </summary>
    public class RowViewModel
    {
        public TableViewModel Parent { get;}
        public object Row { get;}
        public List<CellModel> Cells { get;}
        public RowViewModel(TableViewModel parent,object row)
        {
        Row = row;
        Parent = parent;
        // instantiate a row-model only for binding situations.
        if(parent.IsDynamicallyBound){
          // always create an array, include <ColumnModels-> CellModels> a-priori to updating.
          Cells = new List<CellModel>();
        }
        }
    }
}
