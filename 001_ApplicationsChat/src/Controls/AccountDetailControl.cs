/*
 * Shows an account detail model as a section with a header, action buttons, account info, balance
 * unit and balance, and a tab header whose selected tab content appears below it. Before handing a
 * command on, ExecuteCommand ties chat item commands to the shown account. A command with no user
 * context gets the model's Info. A command carrying an AccountHistoryRecord has that record's
 * AccountURI set from the model. The data template renders AccountInfo values as a table of
 * account, owner and balance.
 */
namespace Applications.Chat.Controls
{
    using Applications.Chat.Commands;
    using Applications.Chat.Data.Wallet;
    using Applications.Chat.Models;
    using QUASADEX.UI.Controls.Abstract;
    using CS2JS.Attributes;
    using DORSANIA;
    using DORSANIA.Attributes;
    using DORSANIA.Controls;
    using DORSANIA.Interfaces;
    using DORSANIA.Model;
    using DORSANIA.Templates;

    // Paths such as {Info/Balance} are read from the data context, which ExecuteCommand expects to
    // be an AccountDetailModel.
    [ControlTemplate(@"
        <section class='.'>
            <header>
                <ContentPresenter Content='{Header}' />
            </header>
            <div class='HorizontalContainer AccountDetailsLeadingSection'>
                <div class='ActionButtonContainer'>
                    <ItemsControl ItemsSource='{Actions}' />
                </div>
                <div>
                    <AccountInfoControl DataContext='{Info}' />
                </div>
                <div>
                    <ContentPresenter Content='{Info/Balance/Unit}' />
                </div>
                <div>
                    <ContentPresenter Content='{Info/Balance}' />
                </div>
                <div class='Spacer' />
            </div>
            <div class='AccountDetailsLeadingSection'>
                <ContentPresenter Content='{TabHeader}' />
            </div>
            <div class='AccountDetailsLeadingSection'>
                <ContentPresenter Content='{TabHeader/SelectedItem/Content}' />
            </div>
        </section>
    ")]
    [DataTemplate(typeof(AccountInfo), @"
        <table class='ListingTable'>
            <tr>
                <td class='PropertyLabel'>
                    Account
                </td>
                <td>
                    <AccountInfoControl />
                </td>
            </tr>
            <tr>
                <td class='PropertyLabel'>
                    Owner
                </td>
                <td>
                    <ContactControl UPN='{OwnerUPN}' />
                </td>
            </tr>
            <tr>
                <td class='PropertyLabel'>
                    Balance
                </td>
                <td>
                    <ContentPresenter Content='{Balance}' />
                </td>
            </tr>
        </table>
    ")]
    internal partial class AccountDetailControl : DetailControl
    {
        // Always returns the base handler's result, so the steps here only change the command
        // object and never consume the command.
        protected override bool ExecuteCommand(object command, object parameter)
        {
            var c = command as ChatItemUICommand;
            var m = default( AccountDetailModel );
            // Because && short-circuits, m is assigned only when c is non-null; other command
            // types or data contexts skip straight to the base call.
            if ((c != null) && ((m = this.DataContext as AccountDetailModel) != null))
            {
                // A command with no context is pointed at this account's Info object, so later
                // handlers can see which account it targets.
                if (c.UserContext == null)
                {
                    c.UserContext = m.Info;
                }
                else
                {
                    // An existing context is kept; only a history record is changed, and any other
                    // context type passes through as it is.
                    var r = c.UserContext as AccountHistoryRecord;
                    if (r != null)
                    {
                        // Overwrites the record's account URI with the URI of the account this
                        // control is showing.
                        r.AccountURI = m.Info.AccountURI;
                    }
                }
            }
            return base.ExecuteCommand( command, parameter );
        }
    }
}
