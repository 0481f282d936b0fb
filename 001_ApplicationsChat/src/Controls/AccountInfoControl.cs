/*
 * Shows a clickable account line with a scheme header and an account label, both read from a
 * Record derived from the data context. On each DataContext change, TryConvert unwraps
 * detail-property, column and cell wrappers until it reaches an AccountInfo or TransferStatus.
 * That value becomes Record, or null if nothing matches. A click while Record is non-null sends a
 * ChatAccountViewUICommand with Record as its user context.
 */
namespace Applications.Chat.Controls
{
    using Applications.Chat.Commands;
    using Applications.Chat.Data.Wallet;
    using Applications.Chat.Models;
    using QUASADEX.UI.Models.Abstract;
    using CS2JS.Attributes;
    using CS2JS.JavaScript.HTML;
    using DORSANIA;
    using DORSANIA.Attributes;
    using DORSANIA.Controls;
    using DORSANIA.Interfaces;
    using DORSANIA.Model;
    using DORSANIA.Templates;

    [ControlTemplate(@"
        <div class='AccountInfo ActionLink' onclick='OnClick'>
            <div class='VoucherSchemeInfo'>
                <HtmlContentControl Content='{binding element=this,path=Record/SchemeHeaderRID}' />
            </div>
            <div>
                &#xB7;
            </div>
            <div>
                <ContentPresenter Content='{binding element=this,path=Record/AccountLabel}' />
            </div>
            <div class='Spacer' />
        </div>
    ")]
    internal partial class AccountInfoControl : LayoutControl
    {
        /// <summary>
        /// Set only from the DataContext branch of OnPropertyChanged; the template reads
        /// SchemeHeaderRID and AccountLabel through it.
        /// </summary>
        [NotifyProperty]
        protected partial object Record { get; private set; }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged( name );
            if (name == "DataContext")
            {
                base.Trace("M4594-09: DataContext := [" + this.DataContext + "] ...");
                // Recomputed on every DataContext change, so a context that cannot be converted
                // clears Record to null, which also turns clicks into no-ops.
                this.Record = TryConvert( this.DataContext );
            }
            else if (name == "Record")
            {
                base.Trace("M4594-09: Record := [" + this.Record + "] ...");
            }
        }

        private object TryConvert(object argument)
        {
            // Loops instead of recursing: each wrapper swaps argument for its inner record or row.
            // For example, a DetailPropertyModel whose Record is a ColumnModel whose Row is an
            // AccountInfo takes two continue steps, then returns the AccountInfo.
            for(;;)
            {
                var a = argument as DetailPropertyModel;
                if (a != null)
                {
                    argument = a.Record;
                    continue;
                }
                var c = argument as ColumnModel;
                if (c != null)
                {
                    argument = c.Row;
                    continue;
                }
                // Only AccountInfo and TransferStatus end the unwrapping with a value.
                var ai = argument as AccountInfo;
                if (ai != null)
                {
                    return ai;
                }
                var ti = argument as TransferStatus;
                if (ti != null)
                {
                    return ti;
                }
                // CellModel is unwrapped through Row in the same way as ColumnModel.
                var g = argument as CellModel;
                if (g != null)
                {
                    argument = g.Row;
                    continue;
                }
                // A null input, or a null inner record or row, ends without a trace; only a
                // non-null object of an unknown type is logged before null is returned.
                if (argument != null)
                {
                    base.Trace("W4598-10: context ["+argument +"] was not used." );
                }
                return null;
            }
        }

        protected void OnClick(MouseEvent e)
        {
            if (this.Record != null)
            {
                this.SendCommand( new ChatAccountViewUICommand() { UserContext = this.Record }, null );
            }
        }
    }
}
