namespace Applications.Chat.Controls
{
    using Applications.Chat.Controls.Abstract;
    using CS2JS.Attributes;
    using CS2JS.JavaScript.HTML;
    using DORSANIA;
    using DORSANIA.Attributes;
    using DORSANIA.Controls;
    using DORSANIA.Interfaces;
    using DORSANIA.Templates;

    /// <summary>
    /// Dialog body used in the "editing" state: leading section, then the voucher scheme and owner
    /// selectors and an account label text input, then the trailing section. The selectors are
    /// bound as content, so whatever the data context supplies is shown in their place.
    /// </summary>
    [ControlTemplate("editing", @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <table class='PropertyListingTable'>
                <tr>
                    <td class='PropertyLabel'>
                        Voucher Scheme
                    </td>
                    <td>
                        <ContentPresenter Content='{SchemeSelector}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Account Owner
                    </td>
                    <td>
                        <ContentPresenter Content='{UserSelector}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Account Label
                    </td>
                    <td>
                        <TextInputControl Text='{AccountLabel}' />
                    </td>
                </tr>
            </table>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
    internal partial class AccountOpenControl : ChatDialogContentControl
    {
    }
}
