/*
 * Renders an account transfer dialog through three control templates keyed editing, confirmation
 * and completed, plus data templates for transfer text, a QR code and a shared summary table. All
 * bindings read from the data context, which the command handler expects to be an
 * AccountTransferModel. Once rendering finishes, focus moves to the amount input. Copy, revert and
 * inquiry commands are handled against the model, and anything left unhandled goes to the base
 * dialog control.
 */
using CHAT = Applications.Chat;

using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Models;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using CS2JS;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace Applications.Chat.Controls
{
  // Only this editing template declares the input named amount-input that RenderComplete looks up,
  // so renaming it here silently stops the initial focus. The confirmation and completed templates
  // pass the whole model to the summary data template through TemplateKey summary, so both show
  // the same account, reference and amount rows.
  [ControlTemplate("editing", @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <table>
                <tr>
                    <td class='PropertyLabel'>
                        Account
                    </td>
                    <td>
                        <ContentPresenter Content='{Info}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        {CHAT.R.Column.ReferenceText.Label}
                    </td>
                    <td>
                        <TextInputControl Text='{ReferenceText}' />
                    </td>
                    <td>
                        {CHAT.R.Property.OptionalIndicator}
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        {CHAT.R.Column.ReferenceURI.Label}
                    </td>
                    <td>
                        <TextInputControl Text='{ReferenceURI}' />
                    </td>
                    <td>
                        {CHAT.R.Property.OptionalIndicator}
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Unit
                    </td>
                    <td>
                        <ContentPresenter Content='{KindSelector}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Amount
                    </td>
                    <td>
                        <TextInputControl name='amount-input' Text='{AmountText}' />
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
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <p>
                <ContentPresenter TemplateKey='summary' Content='{binding}' />
            </p>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
  [ControlTemplate("completed", @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <p class='ActionButtonContainer'>
                <ItemsControl ItemsSource='{Actions}' />
            </p>
            <p>
                <ContentPresenter TemplateKey='summary' Content='{binding}' />
            </p>
            <p isvisible='{IsCoinForwarded}'>
                <div>
                    <ContentPresenter Content='{Forwards}' />
                </div>
            </p>
            <p isvisible='{IsTabVisible}'>
                <div>
                    <ContentPresenter Content='{TabHeader}' />
                </div>
                <div>
                    <ContentPresenter Content='{TabHeader/SelectedItem/Content}' />
                </div>
            </p>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
  [DataTemplate(typeof(TransferTextModel), @"
        <div class='TransferText'>
            <ContentPresenter Content='{Status/Transfer/TransferText}' />
        </div>
    ")]
  [DataTemplate(typeof(TransferQRCodeModel), @"
        <div class='TransferQRCodeContainer'>
            <QRCodeControl />
        </div>
    ")]
  [DataTemplate(typeof(AccountTransferModel), @"summary", @"
        <table class='ListingTable'>
            <tr>
                <td class='PropertyLabel' width='25%'>
                    Account
                </td>
                <td>
                    <AccountInfoControl DataContext='{Status}' />
                </td>
            </tr>
            <tr>
                <td class='PropertyLabel'>
                    Reference Text
                </td>
                <td>
                    <ContentPresenter Content='{ReferenceTextView}' />
                </td>
            </tr>
            <tr>
                <td class='PropertyLabel'>
                    Reference URI
                </td>
                <td>
                    <ContentPresenter Content='{ReferenceURIView}' />
                </td>
            </tr>
            <tr>
                <td class='PropertyLabel'>
                    Amount
                </td>
                <td>
                    <ContentPresenter Content='{Status/TransactionAmount}' />
                </td>
            </tr>
        </table>
    ")]
  internal partial class AccountTransferControl : ChatDialogContentControl
  {
    // Focus is set after base.RenderComplete so that the templated controls exist when the named
    // input is looked up. With the confirmation or completed template, no control carries that
    // name.
    protected override void RenderComplete()
    {
      base.RenderComplete();

      FocusManager.SetFocus(TryGetControl("amount-input"));
    }

    // Returns true when the command is handled here or by the base control. Model-specific
    // commands are tried only when the data context is an AccountTransferModel. Otherwise result
    // stays false and the base implementation decides.
    protected override bool ExecuteCommand(object command, object parameter)
    {
      var result = false;
      var model = this.DataContext as AccountTransferModel;

      if (model != null)
      {
        // The TransferText check means a copy command with no text is not consumed here. For
        // example, with TransferText null, result stays false and the command falls through to
        // base.ExecuteCommand.
        if (command is ChatCopyToClipboardUICommand && model.TransferText != null)
        {
          // The browser Clipboard API write is asynchronous and its outcome is not awaited. True
          // therefore means the copy was requested, not that it finished.
          RTE.navigator.clipboard.writeText(model.TransferText);
          Trace("M4600-01: COIN transfer message copied to clipboard.");
          result = true;
        }
        else if (command is ChatAccountTransferRevertUICommand)
        {
          // The model's boolean result is passed on directly. When Revert returns false, the same
          // revert command is still offered to the base control below.
          result = model.Revert();
        }
        else if (command is ChatAccountTransferInquiryUICommand)
        {
          // Handled like revert: a false return from Inquiry lets the base control try the
          // command.
          result = model.Inquiry();
        }
      }

      // This single fallback covers three cases: a data context that is not the model, a command
      // not matched above, and a matched command whose handler returned false.
      if (result == false)
        result = base.ExecuteCommand(command, parameter);

      return result;
    }
  }
}
