/*
 * Shows an access-control collection as a permission table: the template binds a content presenter
 * to Table, and each DataContext change rebuilds Table from the new collection.
 */
using QUASADEX.UI;
using QUASADEX.UI.Controls.Abstract;
using DORSANIA.Attributes;
using CS2JS.Attributes;
using DORSANIA.Templates;
using DORSANIA.Controls;
using DORSANIA;
using QUASADEX.UI.Controls;
using CS2JS.JavaScript.HTML;
using Applications.Chat.Models;

namespace Applications.Chat.Controls
{
    [ControlTemplate(@"
        <div class='.'>
            <ContentPresenter Content='{binding element=this,path=Table}' />
        </div>
    ")]
    partial class AccessControlSummaryControl : InteractiveControl
    {
        [NotifyProperty]
        public partial PermissionTable Table { get; private set; }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            if(name == nameof(DataContext)) {
                var acl = DataContext as Data.AccessControlCollection;
                if (acl != null) {
                    Table = new PermissionTable().WithData(acl);
                } else {
                    // Any other DataContext, including null, sets Table to null rather than
                    // keeping the previous table.
                    Table = null;
                }
            }
        }
    }
}
