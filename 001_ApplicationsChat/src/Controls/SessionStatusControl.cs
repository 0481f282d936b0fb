/*
 * Shows the chat session state using four named templates: a spinner for working, a login button
 * for anonymous, the owner plus an actions menu for authenticated, and the error text for failed.
 * A login click sends a ChatLoginUICommand. An owner click sends a navigation command to the
 * owner's workspace URI, taken from a SessionStatusModel DataContext.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Templates;
using DORSANIA.Styles;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Controls.Buttons;
using Applications.Chat.Commands;
using Applications.Chat.Data;

namespace Applications.Chat.Controls
{
    [ControlTemplate("working", @"
        <div class='.'>
            <RotatingDotsControl />
        </div>
    ")]
    [ControlTemplate("anonymous", @"
        <div class='.'>
            <span class='ActionCommandButton' onclick='OnLoginClick'>
                {CHAT.R.Icon.login}
            </span>
        </div>
    ")]
    [ControlTemplate("authenticated", @"
        <div class='. HorizontalContainerNoWrap'>
            <div onclick='OnOwnerClick'>
                <ContentPresenter Content='{Owner}' />
            </div>
            <div>
                <ActionsMenuButtonControl Actions='{Actions}' />
            </div>
        </div>
    ")]
    [ControlTemplate("failed", @"
        <div class='.'>
            <span>
                <ContentPresenter Content='{Error}' />
            </span>
        </div>
    ")]
    partial class SessionStatusControl : InteractiveControl
    {
        /// <summary>
        /// Bound in the anonymous template. The mouse event argument is not used.
        /// </summary>
        protected void OnLoginClick(MouseEvent e)
        {
            SendCommand(new ChatLoginUICommand(), null);
        }

        /// <summary>
        /// Bound in the authenticated template. The null checks turn the click into a no-op when
        /// there is no model or no owner.
        /// </summary>
        protected void OnOwnerClick(MouseEvent e)
        {
            Models.SessionStatusModel
                model = DataContext as Models.SessionStatusModel;

            if (model != null && model.Owner != null)
            {
                SendCommand(new NavigateToDocumentUICommand { DocumentURI = model.Owner.WorkspaceURI }, null);
            }
        }
    }
}
