/*
 * Renders a column header with a sort symbol and a label, and sends a ColumnHeaderNotification
 * carrying itself when clicked. On render it asks its DataContext, if that is an
 * IColumnHeaderContainer, for the sorting state. It then applies width and truncation styles to
 * its parent element. The symbol is recomputed from State after rendering and on every State
 * change.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.CSS;
using CS2JS.JavaScript.HTML;

using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Model;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <span class='.' onclick='OnClick' column-tag='{binding element=this,path=Tag}'>
            <span class='ColumnHeaderControlSymbol'>
                <ContentPresenter Content='{binding path=Symbol,element=this}' />
            </span>
            <span>
                <ContentPresenter Content='{binding path=Label,element=this}' />
            </span>
        </span>
    ")]
    public partial class ColumnHeaderControl : LayoutControl
    {
        [NotifyProperty]
        public partial string Tag { get; set; }
        [NotifyProperty]
        public partial object Label { get; set; }
        [NotifyProperty]
        public partial ColumnHeaderSortingState State { get; set; }
        /// <summary>
        /// Derived from State by UpdateSymbol and bound into the template.
        /// </summary>
        [NotifyProperty]
        protected partial string Symbol { get; set; }
        [NotifyProperty]
        public partial string Width { get; set; }
        [NotifyProperty]
        public partial string TextAlign { get; set; }

        public string CellContainerStyle { get; set; }
        public ColumnModel Column { get; set; }

        public ColumnHeaderControl()
        {
        }
        protected override void RenderComplete()
        {
            base.RenderComplete();

            // Without such a container the header keeps its current State and leaves the parent's
            // styles alone.
            IColumnHeaderContainer container = DataContext as IColumnHeaderContainer;
            if (container != null)
            {
                // Assigning State raises a change that already updates the symbol. The
                // UpdateSymbol call below covers the case with no container.
                State = container.GetColumnSortingState(this);
                ApplyColumnWidth();
            }

            UpdateSymbol();
        }
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            
            if( name == "State")
            {
                UpdateSymbol();
            }
        }
        protected void OnClick()
        {
            // The header itself is the parameter, so the receiver can tell which column was
            // clicked, for example by its Tag or Column.
            SendCommand(new ColumnHeaderNotification(), this);
        }

        /// <summary>
        /// Styles go on the parent element so long content is clipped on one line. Example: Width
        /// "120px" sets width:120px, and a null Width removes any earlier width.
        /// </summary>
        private void ApplyColumnWidth()
        {
            if (Parent != null)
            {
                CSSStyleDeclaration style = ((HTMLElement)Parent).style;
                style.setProperty("text-overflow", "ellipsis");
                style.setProperty("white-space", "nowrap");
                style.setProperty("overflow", "clip");

                if ( Width != null )
                {
                    style.setProperty("width", Width);
                }
                else
                {
                    style.removeProperty("width");
                }
            }
        }
        private void UpdateSymbol()
        {
            // A State outside these three cases leaves Symbol unchanged.
            switch (State)
            {
                case ColumnHeaderSortingState.none:
                    Symbol = "";
                    break;
                case ColumnHeaderSortingState.ascending:
                    Symbol = "▲";
                    break;
                case ColumnHeaderSortingState.descending:
                    Symbol = "▼";
                    break;
            }
        }
    }
}
