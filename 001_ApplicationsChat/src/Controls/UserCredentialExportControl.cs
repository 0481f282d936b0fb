/*
 * Lays out a credential export as two template views on top of UserCredentialTransferControl. The
 * "editing" view asks for a credential, a transfer repository and a password. The "confirmation"
 * view shows the same credential next to the repository location and transfer code read from
 * ExportResult. Both views end with TrailingSection, so whatever that holds appears under either
 * view.
 */
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using DORSANIA.Templates;
using QUASADEX.UI.Controls;
using QUASADEX.UI.Controls.Abstract;
using Applications.Chat.Data;
using Applications.Chat.Models;
using Applications.Chat.Controls.Abstract;



namespace Applications.Chat.Controls
{
    // The password field is a PasswordInputControl identified only by name='password', not bound
    // to a property like the other rows, so its value is reached by that name; keep the name
    // unchanged unless whatever reads it is changed to match.
    [ControlTemplate("editing", @"
        <div class='.'>
            <p>
                {CHAT.R.CredentialExport.EditingNote}
            </p>
            <table>
                <tr>
                    <td>
                        Credential
                    </td>
                    <td>
                        <ContentPresenter Content='{SelectedCredential}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        Transfer Repository
                    </td>
                    <td>
                        <ContentPresenter Content='{RepositorySelector}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        Password
                    </td>
                    <td>
                        <PasswordInputControl name='password' />
                    </td>
                </tr>
            </table>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
    [ControlTemplate("confirmation", @"
        <div class='.'>
            <p>
                {CHAT.R.CredentialExport.ConfirmationNode}
            </p>
            <table class='ListingTable'>
                <tr>
                    <td class='PropertyLabel'>
                        Credential
                    </td>
                    <td>
                        <ContentPresenter Content='{SelectedCredential}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Transfer Repository
                    </td>
                    <td class='URIStyle'>
                        <ContentPresenter Content='{ExportResult/RepositoryLocation}' />
                    </td>
                </tr>
            </table>
            <div class='TransferCodeContainer'>
                <span class='TransferCode'>
                    <ContentPresenter Content='{ExportResult/TransferCode}' />
                </span>
            </div>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
    partial class UserCredentialExportControl
		: UserCredentialTransferControl
    {
		// Takes no arguments and hands all setup to the UserCredentialTransferControl constructor.
		// The values behind SelectedCredential, RepositorySelector, ExportResult and
		// TrailingSection, and which template is shown, are therefore not set in this constructor
		// body.
		public UserCredentialExportControl()
            : base()
        {
		}

        void __init()
        {

		}
	}
}
