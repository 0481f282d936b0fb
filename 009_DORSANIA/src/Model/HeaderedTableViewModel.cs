using CS2JS.Attributes;

namespace DORSANIA.Model
{
    /// <summary>
    /// A table model that carries an observable header object.
    /// </summary>
    public partial class HeaderedTableViewModel:TableViewModel
    {
        // remark: type the header text, or map "paginator/summary" object
        // using presentation template extender that converts the summary
        // to text representation.
        [NotifyProperty]
        public partial object Header{ get; set;}
    }
}
