/*
 * Shows a connection indicator. When DataContext is a RepositoryConnectionStatus, the control
 * picks one of two text resources by IsConnected and puts it in the Content property that the
 * template presents. Any other DataContext, including null, clears Content.
 */
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;

using CS2JS.Attributes;

using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;

using Applications.Chat.Models;
using Applications.Chat.Data;

namespace Applications.Chat.Controls
{
    [ControlTemplate(@"
        <div class='.'>
            <ContentPresenter Content='{binding element=this,path=Content}' />
        </div>
    ")]
    partial class ConnectionStatusControl : LayoutControl
    {
        [NotifyProperty]
        public partial object Content { get; set; }

        public ConnectionStatusControl()
        {
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            // Content is recomputed only when DataContext itself is replaced, because this method
            // does not listen to changes on the status object.
            if (name == nameof(this.DataContext))
            {
                var rcs = this.DataContext as RepositoryConnectionStatus;
                if (rcs != null)
                {
                    if (rcs.IsConnected)
                        this.Content = new DORSANIA.Model.TextResourceModel("{CHAT.R.Icon.Connected}");
                    else
                        this.Content = new DORSANIA.Model.TextResourceModel("{CHAT.R.Icon.NotConnected}");
                }
                else
                    this.Content = null;
            }
        }
    }
}
