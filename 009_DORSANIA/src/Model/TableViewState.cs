namespace DORSANIA.Model
{
    using System.Collections.Generic;
    using CS2JS.JavaScript;

    /// <summary>
    /// Allows to save table state to a standard data source.
    /// </summary>
    public class TableViewState
    {
        /// <summary>
        /// Column names in display order; SetViewState requires this list to be non-null.
        /// </summary>
        public List<ColumnViewState> Columns;
    }
}
