/*
 * Renders a contact's detail as a header, a body and a list of manifest items. Before handing chat
 * commands to the base detail control, it fills them with the contact's URI from a
 * ContactDetailModel data context.
 */
using System;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Models;
using Applications.Chat.Commands;

namespace Applications.Chat.Controls
{
    [DORSANIA.Attributes.ControlTemplateAttribute(
     @"
        <section class='.'>
            <header>
                <ContentPresenter Content='{Header}' />
            </header>
            <div>
                <ContentPresenter Content='{Body}' />
            </div>
            <div class='ContactManifestItemsContainer'>
                <ItemsControl ItemsSource='{ManifestItems}' />
            </div>
        </section>
    ")]
    internal partial class ContactDetailControl : DetailControl
    {
        #region Interactions ..

        protected override Boolean ExecuteCommand(Object command, Object parameter)
        {
            ContactDetailModel dt = DataContext as ContactDetailModel;
            if (dt != null)
            {
                ChatUICommand cmd_src_ui = command as ChatUICommand;
                if (cmd_src_ui != null)
                {
                    // A caller-supplied parameter wins, and the contact URI is used only when it
                    // is null. For example, a null parameter with URI "x" gives Parameter "x".
                    cmd_src_ui.Parameter = parameter ?? dt.URI;
                }
                ChatItemUICommand cmd_src_ii = command as ChatItemUICommand;
                if (cmd_src_ii != null)
                {
                    // Item commands get the contact URI no matter which parameter was passed.
                    cmd_src_ii.URI = dt.URI;
                }
            }
            // This runs even without a ContactDetailModel, so commands then pass through
            // unchanged, as do commands of any other type.
            return base.ExecuteCommand(command, parameter);
        }

        #endregion
    }
}
