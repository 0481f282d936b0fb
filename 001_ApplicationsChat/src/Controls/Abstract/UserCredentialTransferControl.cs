/*
 * Base for credential-transfer dialog content. After rendering, it puts focus on the transfer-code
 * field, or on the password field when there is no code field. It also exposes the typed password
 * as plain text.
 */
using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Controls;

using Applications.Chat.Data;
using Applications.Chat.Extensions;

using Applications.Chat.Commands;

namespace Applications.Chat.Controls.Abstract
{
    abstract class UserCredentialTransferControl : ChatDialogContentControl
    {
        protected override void RenderComplete()
        {
            base.RenderComplete();

            var code = TryGetControl( "transfer-code" );
            if ( code != null )
            {
                FocusManager.SetFocus( code );
                return;
            }

            var pw = TryGetControl( "password" );
            if ( pw != null )
                FocusManager.SetFocus( pw );
        }

        /// <summary>
        /// Returns null when there is no control named password, or when that control is not a
        /// PasswordInputControl.
        /// </summary>
        internal string GetPassword()
        {
            string pw = null;

            var pwControl = TryGetControl( "password" ) as PasswordInputControl;
            if ( pwControl != null )
                pw = pwControl.GetPasswordPlain();

            return pw;
        }
    }
}
