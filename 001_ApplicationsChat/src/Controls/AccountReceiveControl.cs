/*
 * Keeps a transfer-text textarea and an AccountReceiveModel in step, inside a chat dialog control
 * with an editing and a confirmation template. After each render, the textarea named coin is
 * looked up, filled from the model's TransferText, and given a keyup listener. Each keyup copies
 * the textarea's text back into TransferText, so the model holds the latest typed value. The
 * confirmation template has no coin element, and the null check leaves that layout unbound.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using Applications.Chat.Models;
using Applications.Chat.Controls.Abstract;

namespace Applications.Chat.Controls
{
    [ControlTemplate("editing",
        @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <div>
                <textarea name='coin' rows='10' style='width: 600px' />
            </div>
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
    [ControlTemplate("confirmation",
        @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{LeadingSection}' />
            </p>
            <table class='ListingTable'>
                <tr>
                    <td class='PropertyLabel'>
                        Account
                    </td>
                    <td>
                        <ContentPresenter Content='{AccountSelector}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Reference
                    </td>
                    <td>
                        <ContentPresenter Content='{Status/ReferenceText}' />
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
            <p>
                <ContentPresenter Content='{TrailingSection}' />
            </p>
        </div>
    ")]
    partial class AccountReceiveControl :
        ChatDialogContentControl
    {
        // Binding runs only after the base render step, so the template's elements exist when they
        // are looked up.
        protected override void RenderComplete()
        {
            base.RenderComplete();

            BindToInput();
        }

        private void BindToInput()
        {
            HTMLTextAreaElement textarea;
            object dataContext;

            // When DataContext is not an AccountReceiveModel, the listener is still attached but
            // the textarea keeps its template content.
            if ((textarea = (HTMLTextAreaElement)GetElement("coin")) != null)
            {
                if ((dataContext = DataContext as AccountReceiveModel) != null)
                {
                    textarea.value = ((AccountReceiveModel)dataContext).TransferText;
                }
                textarea.addEventListener("keyup", OnInputChange);
            }
        }

        // Looks up the element and the model again on every keyup instead of keeping them from
        // binding, so the text goes to whatever DataContext is current at that moment.
        private void OnInputChange()
        {
            HTMLTextAreaElement textarea;
            object dataContext;

            if ((textarea = (HTMLTextAreaElement)GetElement("coin")) != null)
            {
                if ((dataContext = DataContext as AccountReceiveModel) != null)
                {
                    ((AccountReceiveModel)dataContext).TransferText = textarea.value;
                }
            }
        }
    }
}
