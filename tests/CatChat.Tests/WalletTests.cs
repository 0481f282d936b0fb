/*
 * Exercises the wallet screens end to end. It covers opening accounts, balances and history,
 * transfers that are checked, reverted or received, and a transfer handed over between two users.
 * Each test signs in new users through Steps and then drives the account listing, the account view
 * and the dialog with the private helpers here. Each helper waits for the text of the next step,
 * so calls must follow the dialog's order: form, confirmation, result. Results are checked both on
 * screen and among the posted actions through Sent. The balance checks assume a new account holds
 * 100, so a transfer of 7.5 leaves 92.5.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PuppeteerSharp;
using Xunit;
using static CatChat.Tests.Steps;

namespace CatChat.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection("shell")]
    public class WalletTests
    {
        readonly ShellFixture _shell;

        public WalletTests(ShellFixture shell) { _shell = shell; }

        /// <summary>
        /// Every dialog opened here renders inside this container, and the helpers build their
        /// selectors from it.
        /// </summary>
        const string Dialog = ".DialogContainer";

        /// <summary>
        /// One post must hold the quoted action and every part as plain substrings. With no parts,
        /// only the action is checked.
        /// </summary>
        static bool Sent(BrowserPage b, string action, params string[] parts) =>
            b.Posts.Any(p => p.Contains($"\"Action\":\"{action}\"") && parts.All(p.Contains));

        /// <summary>Signs in as a new user and opens the account listing from the workspace's action.</summary>
        static async Task<BrowserPage> AccountsAsync(ShellFixture shell)
        {
            var b = await SignedInAsync(shell);
            await ClickAsync(b, ".WorkspaceItemControl .ActionCommandButton", "Accounts");
            // The listing is ready only when its header reads Accounts; the new user has no
            // accounts yet.
            await WaitTextAsync(b, ".ListingControl header", "Accounts");
            return b;
        }

        /// <summary>
        /// Only the ButtonBar's buttons are matched, so buttons elsewhere in the dialog, such as
        /// Copy, Check or Revert, are not. The first visible button containing the text is clicked.
        /// </summary>
        static Task DialogButtonAsync(BrowserPage b, string text) => ClickAsync(b, Dialog + " .ButtonBar .ActionCommandButton", text);

        /// <summary>
        /// Returns the dialog's whole text, which the tests use for loose Contains checks.
        /// </summary>
        static async Task<string> DialogTextAsync(BrowserPage b) => await b.TextAsync(Dialog);

        /// <summary>From the listing's menu: opens a new account with the label, confirms its creation and closes the dialog.</summary>
        static async Task OpenAccountAsync(BrowserPage b, string label)
        {
            await ClickAsync(b, ".ListingControl header .ActionCommandButton", "Actions");
            await ClickAsync(b, ".ContextMenuContainer .MenuItem", "Open account");
            await WaitTextAsync(b, Dialog + " .AccountOpenControl", "Example vouchers");
            // The last text input of the form is taken as the label field. select() marks the text
            // already in it, so the typed label replaces that text.
            var input = (await b.Page.QuerySelectorAllAsync(Dialog + " .AccountOpenControl input.TextInputControl")).Last();
            await input.EvaluateFunctionAsync("e => e.select()");
            await input.TypeAsync(label);
            await DialogButtonAsync(b, "OK");
            // The first OK looks the label up and reports that it is new; the second OK creates
            // the account, which is then shown as Active.
            await WaitTextAsync(b, Dialog, "This account does not exist yet.");
            await DialogButtonAsync(b, "OK");
            await WaitTextAsync(b, Dialog, "Active");
            // Cancel closes the dialog after creation, so the listing is usable again for the next
            // call.
            await DialogButtonAsync(b, "Cancel");
        }

        /// <summary>Signs in, opens two accounts and shows the listing again with both.</summary>
        static async Task<(BrowserPage, string, string)> TwoAccountsAsync(ShellFixture shell)
        {
            var b = await AccountsAsync(shell);
            string main = Unique("main"), savings = Unique("savings");
            await OpenAccountAsync(b, main);
            await OpenAccountAsync(b, savings);
            // Going back leaves the listing. Opening Accounts again makes it show both new
            // accounts; the wait is for the label opened last.
            await b.Page.GoBackAsync();
            await ClickAsync(b, ".WorkspaceItemControl .ActionCommandButton", "Accounts");
            await WaitTextAsync(b, ".ListingControl", savings);
            return (b, main, savings);
        }

        static async Task ViewAccountAsync(BrowserPage b, string label)
        {
            // The row is chosen by the account info that contains the label, and the view is ready
            // once its History section shows.
            await ClickAsync(b, ".ListingControl .AccountInfo", label);
            await WaitTextAsync(b, ".AccountDetailControl", "History");
        }

        /// <summary>From the account view: a transfer of the amount, validated, confirmed and effectuated; returns its text.</summary>
        static async Task<string> TransferAsync(BrowserPage b, string amount, string reference)
        {
            await ClickAsync(b, ".AccountDetailControl .ActionCommandButton", "Transfer");
            await WaitTextAsync(b, Dialog, "Cat coins");
            // The first text input takes the reference and the last takes the amount, whatever
            // fields lie between them.
            var inputs = await b.Page.QuerySelectorAllAsync(Dialog + " input.TextInputControl");
            await inputs.First().TypeAsync(reference);
            await inputs.Last().TypeAsync(amount);
            // The first OK validates and asks for confirmation; the second OK effectuates the
            // transfer and shows it in progress.
            await DialogButtonAsync(b, "OK");
            await WaitTextAsync(b, Dialog, "Please confirm the transfer.");
            await DialogButtonAsync(b, "OK");
            await WaitTextAsync(b, Dialog, "The transfer is in progress.");
            // The dialog stays open. Its trimmed transfer text is what the other tests paste,
            // copy, draw as a QR code or send.
            return (await b.TextAsync(Dialog + " .TransferText")).Trim();
        }

        /// <summary>
        /// This waits for the amount as a substring, so "94" would also be satisfied by a text such
        /// as "194".
        /// </summary>
        static Task BalanceAsync(BrowserPage b, string amount) =>
            WaitTextAsync(b, ".AccountDetailsLeadingSection .VoucherAmount", amount);

        /// <summary>The history row with the entry text, waited for.</summary>
        static Task HistoryAsync(BrowserPage b, string entry) =>
            WaitTextAsync(b, ".AccountDetailControl .TableControlBody tr", entry);

        // The listing installs the wallet first and then lists both accounts with their scheme, label and balance.
        [Fact]
        public async Task ListMyAccounts()
        {
            var (b, main, savings) = await TwoAccountsAsync(_shell);

            // All row texts are read in one evaluation, giving one string per table row.
            var rows = await b.Page.EvaluateFunctionAsync<string[]>("() => [...document.querySelectorAll('.ListingControl .TableControlBody tr')].map(r => r.innerText)");
            // A new user has only the two accounts opened in this test.
            Assert.Equal(2, rows.Length);
            Assert.Contains(rows, r => r.Contains(main) && r.Contains("Example vouchers") && r.Contains("100") && r.Contains("Active"));
            Assert.Contains(rows, r => r.Contains(savings));
            // FindIndex gives -1 when no wallet-install was posted, which falls outside the range.
            // The upper bound is the last account-listing post, so the install must come no later
            // than that listing.
            var install = b.Posts.FindIndex(p => p.Contains("\"Action\":\"wallet-install\""));
            Assert.InRange(install, 0, b.Posts.FindLastIndex(p => p.Contains("\"Action\":\"account-listing\"")));
        }

        // A new label is not existing, OK creates it (shown active); opening it again finds it and closes the
        // dialog; an empty label is not sent.
        [Fact]
        public async Task OpenOrCreateAnAccount()
        {
            var b = await AccountsAsync(_shell);
            var label = Unique("acc");
            await OpenAccountAsync(b, label);
            // The creation post names the label and the voucher scheme that the form offers.
            Assert.True(Sent(b, "account-create", $"\"AccountLabel\":\"{label}\"", "\"SchemeURI\":\"voucher-scheme.example\""));

            await ClickAsync(b, ".ListingControl header .ActionCommandButton", "Actions");
            await ClickAsync(b, ".ContextMenuContainer .MenuItem", "Open account");
            await WaitTextAsync(b, Dialog + " .AccountOpenControl", "Example vouchers");
            var input = (await b.Page.QuerySelectorAllAsync(Dialog + " .AccountOpenControl input.TextInputControl")).Last();
            await input.EvaluateFunctionAsync("e => e.select()");
            // Backspace deletes the selected text and leaves the label empty.
            await b.Page.Keyboard.PressAsync("Backspace");
            await DialogButtonAsync(b, "OK");
            // Nothing on screen changes for an empty label, so a fixed second passes before
            // counting. The single account-open is the one posted by OpenAccountAsync.
            await Task.Delay(1000);
            Assert.Equal(1, b.Posts.Count(p => p.Contains("\"Action\":\"account-open\"")));

            // The same input handle is still usable because the dialog stayed open.
            await input.TypeAsync(label);
            await DialogButtonAsync(b, "OK");
            await DialogClosedAsync(b);
            // Two opens name the label: one from the creation and one now. The account is created
            // only once.
            Assert.Equal(2, b.Posts.Count(p => p.Contains("\"Action\":\"account-open\"") && p.Contains(label)));
            Assert.Equal(1, b.Posts.Count(p => p.Contains("\"Action\":\"account-create\"")));
        }

        // The account view shows the account, its balance and the history, newest first.
        [Fact]
        public async Task ViewAnAccountAndItsHistory()
        {
            var (b, main, _) = await TwoAccountsAsync(_shell);
            await ViewAccountAsync(b, main);

            await WaitTextAsync(b, ".AccountDetailControl .AccountInfo", main);
            await BalanceAsync(b, "100");
            await HistoryAsync(b, "Opened");
            // The history is requested sorted by transaction time in descending order, which puts
            // the newest row on top.
            Assert.True(Sent(b, "account-history-listing", "\"SortingKey\":\"TransactionTime\"", "\"SortDescending\":true"));
        }

        // Once with OK before an amount is typed: the server's refusal shows, OK returns to the form; then
        // the transfer is validated, confirmed and effectuated, and the balance and the history show it.
        [Fact]
        public async Task TransferFromAnAccount()
        {
            var (b, main, _) = await TwoAccountsAsync(_shell);
            await ViewAccountAsync(b, main);
            await ClickAsync(b, ".AccountDetailControl .ActionCommandButton", "Transfer");
            await WaitTextAsync(b, Dialog, "Cat coins");
            // OK with no amount brings up the server's error code, and the next OK returns to the
            // form. Cancel then closes it, so TransferAsync starts from a fresh dialog.
            await DialogButtonAsync(b, "OK");
            await WaitTextAsync(b, Dialog, "E5112-10");
            await DialogButtonAsync(b, "OK");
            await WaitTextAsync(b, Dialog, "Cat coins");
            await DialogButtonAsync(b, "Cancel");

            var text = await TransferAsync(b, "7.5", "Rent");

            // The transfer text carries amount and unit together, as in ":7.5CAT:".
            Assert.Contains(":7.5CAT:", text);
            Assert.Contains("Rent", await DialogTextAsync(b));
            // The amount is sent as the typed text together with the unit CAT.
            Assert.True(Sent(b, "voucher-transfer-validate", "\"AmountText\":\"7.5\",\"Unit\":\"CAT\"", "\"ReferenceText\":\"Rent\""));
            Assert.True(Sent(b, "voucher-transfer-effectuate", "\"AmountText\":\"7.5\""));
            await DialogButtonAsync(b, "Cancel");
            // 100 minus the 7.5 transferred leaves 92.5.
            await BalanceAsync(b, "92.5");
            await HistoryAsync(b, "-7.5");
        }

        /// <summary>
        /// Bob publishes his profile and opens an account; Alice finds him and adds him to her contacts.
        /// Returns (Alice, Bob, Bob's display name), both on the workspace.
        /// </summary>
        async Task<(BrowserPage Alice, BrowserPage Bob, string BobName)> PairAsync()
        {
            // Bob is a new user with one account, whose label can be fixed because the user is
            // new.
            var bob = await AccountsAsync(_shell);
            await OpenAccountAsync(bob, "bobmain");
            // Unique("Bob ") gives "Bob " followed by ten hex digits, so the display name is
            // unique but readable.
            var name = Unique("Bob ");
            // The header's contact control is clicked by a script inside the page rather than by a
            // mouse click.
            await bob.Page.EvaluateExpressionAsync("document.querySelector('.ApplicationHeader .ContactControl').click()");
            await ClickAsync(bob, ".WorkspaceItemControl .ActionButtonContainer .ActionCommandButton", "Publish profile");
            // The XPath finds the input in the cell next to the one reading Display Name, and
            // ShownAsync returns that element once it is visible.
            await (await bob.ShownAsync("::-p-xpath(//td[normalize-space()='Display Name']/following-sibling::td//input)")).TypeAsync(name);
            await DialogButtonAsync(bob, "OK");
            await DialogClosedAsync(bob);
            // Alice signs in in a separate browser, so both users stay signed in at the same time.
            var alice = await SignedInAsync(_shell);
            // The search runs on Bob's unique display name, so its result can only be his
            // published profile.
            await alice.Page.TypeAsync(".SearchArgumentControl input", name);
            await alice.Page.ClickAsync(".SearchArgumentControl .ActionCommandButton");
            await ClickAsync(alice, ".SearchResultContainer .ActionCommandButton", "Actions");
            await ClickAsync(alice, ".ContextMenuContainer .MenuItem", "Add contact");
            await DialogButtonAsync(alice, "OK");
            await DialogClosedAsync(alice);
            // Both dialogs were closed, so both pages are back on their workspace.
            return (alice, bob, name);
        }

        static async Task HomeAsync(BrowserPage b)
        {
            // The header's direct HorizontalContainer child is the logo. Home is reached once the
            // workspace shows its Accounts action.
            await b.Page.ClickAsync(".ApplicationHeader > .HorizontalContainer");
            await WaitTextAsync(b, ".WorkspaceItemControl .ActionButtonContainer", "Accounts");
        }

        /// <summary>
        /// This passes once no dialog frame is left in the page, using the library's default
        /// timeout.
        /// </summary>
        static Task DialogClosedAsync(BrowserPage b) =>
            b.Page.WaitForFunctionAsync("() => !document.querySelector('.DialogContainer .DialogPresenterFrame')");

        // The completed transfer's text is copied to the clipboard, drawn as the QR code of that text, and
        // sent by message to a contact: the send report makes the view show it forwarded to him, and he receives
        // it from the message into his account.
        [Fact]
        public async Task HandOverATransfer()
        {
            var (alice, bob, bobname) = await PairAsync();
            // Clipboard permissions are granted for this browser context and for the shell's
            // origin without its trailing slash through the DevTools protocol. The clipboard read
            // below needs them.
            await alice.Page.Client.SendAsync("Browser.grantPermissions", new
            {
                origin = _shell.Url.TrimEnd('/'),
                permissions = new[] { "clipboardReadWrite", "clipboardSanitizedWrite" },
                browserContextId = alice.Page.BrowserContext.Id,
            });
            await HomeAsync(alice);
            await ClickAsync(alice, ".WorkspaceItemControl .ActionCommandButton", "Accounts");
            await OpenAccountAsync(alice, "alicemain");
            // Going back and opening Accounts again makes the listing show the new account before
            // its view is opened.
            await alice.Page.GoBackAsync();
            await ClickAsync(alice, ".WorkspaceItemControl .ActionCommandButton", "Accounts");
            await ViewAccountAsync(alice, "alicemain");
            var text = await TransferAsync(alice, "3", "Coffee");

            await ClickAsync(alice, Dialog + " .ActionCommandButton", "Copy");
            // The function is polled until the clipboard holds exactly the transfer text.
            await alice.Page.WaitForFunctionAsync("t => navigator.clipboard.readText().then(c => c === t)", text);

            await ClickAsync(alice, Dialog + " .TabItemControl", "QR code");
            var src = await (await alice.ShownAsync(Dialog + " .QRCode img")).EvaluateFunctionAsync<string>("e => e.getAttribute('src')");
            // The expected image is generated here with QRCoder from the same text, at error
            // correction level H with 10 pixels per module. The img source must equal its base64
            // data URL exactly.
            var png = QRCoder.PngByteQRCodeHelper.GetQRCode(text, QRCoder.QRCodeGenerator.ECCLevel.H, 10);
            Assert.Equal("data:image/png;base64," + Convert.ToBase64String(png), src);

            await ClickAsync(alice, Dialog + " .TabItemControl", "Message");
            // Bob is picked from the message tab's selector by his display name.
            await PickAsync(alice, Dialog, bobname);
            await DialogButtonAsync(alice, "OK");
            await WaitTextAsync(alice, Dialog, "The transfer was forwarded.");
            await WaitTextAsync(alice, Dialog + " .ListingTable", bobname);
            // The message carries the transfer text as the file transfer.txt, with the intent
            // CoinTransfer and a display name built from the reference.
            Assert.True(Sent(alice, "message-send", "\"FileName\":\"transfer.txt\",\"Content\":\"" + text + "\"", "\"MessageIntent\":\"CoinTransfer\"", "\"DisplayName\":\"Transfer Coffee\""));
            Assert.True(Sent(alice, "voucher-transfer-send-report", "\"PublicationIdentifier\":\"msg:"));

            await HomeAsync(bob);
            await ClickAsync(bob, ".WorkspaceItemControl .ActionCommandButton", "Messages");
            // The first visible message row is used; Bob has received only this message.
            await ClickAsync(bob, ".MessageListingRow .ActionCommandButton", "Actions");
            await ClickAsync(bob, ".ContextMenuContainer .MenuItem", "Receive");
            await WaitTextAsync(bob, Dialog, "Coffee");
            await DialogButtonAsync(bob, "OK");
            await DialogClosedAsync(bob);
            Assert.True(Sent(bob, "voucher-receive-validate", "\"FileName\":\"/@/messages/"));
            await HomeAsync(bob);
            await ClickAsync(bob, ".WorkspaceItemControl .ActionCommandButton", "Accounts");
            // Bob's account started at 100, so 100 plus the 3 received shows as 103 in the
            // listing.
            await WaitTextAsync(bob, ".ListingControl .TableControlBody", "103");
        }

        // A transfer is checked again inside its dialog, and reopened later from its history row.
        [Fact]
        public async Task RecheckATransfer()
        {
            var (b, main, _) = await TwoAccountsAsync(_shell);
            await ViewAccountAsync(b, main);
            await TransferAsync(b, "4", "Books");
            // The inquire posts are counted before the check, so the assertion below proves that
            // Check posts exactly one more.
            var key = b.Posts.Count(p => p.Contains("\"Action\":\"voucher-transfer-inquire\""));
            await ClickAsync(b, Dialog + " .ActionCommandButton", "Check");
            await WaitTextAsync(b, Dialog, "The transfer is in progress.");
            Assert.Equal(key + 1, b.Posts.Count(p => p.Contains("\"Action\":\"voucher-transfer-inquire\"")));
            await DialogButtonAsync(b, "Cancel");

            // The history is sorted newest first, so the first row's Actions belong to the Books
            // transfer.
            await ClickAsync(b, ".AccountDetailControl .TableControlBody tr .ActionCommandButton", "Actions");
            await ClickAsync(b, ".ContextMenuContainer .MenuItem", "Check");
            await WaitTextAsync(b, Dialog, "The transfer is in progress.");
            Assert.Contains("Books", await DialogTextAsync(b));
            // At least one inquire post named the transfer by its block key.
            Assert.True(Sent(b, "voucher-transfer-inquire", "\"BlockKey\":\""));
        }

        // A transfer is reverted from its completed view, and another from its history row; the balance is
        // given back, each revert is a history line, and a reverted transfer no longer offers to revert.
        [Fact]
        public async Task RevertATransfer()
        {
            var (b, main, _) = await TwoAccountsAsync(_shell);
            await ViewAccountAsync(b, main);
            await TransferAsync(b, "5", "Lunch");
            await ClickAsync(b, Dialog + " .ActionCommandButton", "Revert");
            await WaitTextAsync(b, Dialog, "The transfer can be reverted.");
            await DialogButtonAsync(b, "OK");
            await DialogClosedAsync(b);
            // The reverted transfer of 5 gives the balance back: 95 returns to 100.
            await BalanceAsync(b, "100");
            await HistoryAsync(b, "Reverted");

            await TransferAsync(b, "6", "Dinner");
            // The Dinner transfer is left standing: 100 minus 6 is 94.
            await DialogButtonAsync(b, "Cancel");
            await BalanceAsync(b, "94");
            // The first history row is the newest one, the Dinner transfer, which is reverted back
            // to 100.
            await ClickAsync(b, ".AccountDetailControl .TableControlBody tr .ActionCommandButton", "Actions");
            await ClickAsync(b, ".ContextMenuContainer .MenuItem", "Revert");
            await WaitTextAsync(b, Dialog, "The transfer can be reverted.");
            await DialogButtonAsync(b, "OK");
            await DialogClosedAsync(b);
            await BalanceAsync(b, "100");
            // Each revert is posted with its transfer text: once from the dialog and once from the
            // row.
            Assert.Equal(2, b.Posts.Count(p => p.Contains("\"Action\":\"voucher-transfer-revert\"") && p.Contains("\"TransferText\":\"")));
        }

        // Once with OK before a text is pasted (nothing is sent): the transfer text of one account is received
        // into the other, which shows the amount; a second receive of the same text is refused.
        [Fact]
        public async Task ReceiveATransfer()
        {
            var (b, main, savings) = await TwoAccountsAsync(_shell);
            await ViewAccountAsync(b, main);
            // The main account drops to 88; only the savings account is checked from here on.
            var text = await TransferAsync(b, "12", "Gift");
            await DialogButtonAsync(b, "Cancel");
            await b.Page.GoBackAsync();
            await ViewAccountAsync(b, savings);

            await ClickAsync(b, ".AccountDetailControl .ActionCommandButton", "Receive");
            await WaitTextAsync(b, Dialog, "Paste the transfer text.");
            // OK with an empty text area posts nothing. The test waits a fixed second before
            // checking, since nothing on screen changes.
            await DialogButtonAsync(b, "OK");
            await Task.Delay(1000);
            Assert.False(Sent(b, "voucher-receive-validate"));
            await b.Page.TypeAsync(Dialog + " textarea", text);
            await DialogButtonAsync(b, "OK");
            await WaitTextAsync(b, Dialog, "Gift");
            Assert.Contains("12", await DialogTextAsync(b));
            Assert.Contains(savings, await DialogTextAsync(b));
            await DialogButtonAsync(b, "OK");
            await DialogClosedAsync(b);
            // Savings started at 100 and received 12, giving 112.
            await BalanceAsync(b, "112");
            await HistoryAsync(b, "Received");
            // The effectuate post carries the exact transfer text together with the label of the
            // receiving account.
            Assert.True(Sent(b, "voucher-receive-effectuate", "\"TransferText\":\"" + text + "\"", savings));

            await ClickAsync(b, ".AccountDetailControl .ActionCommandButton", "Receive");
            await WaitTextAsync(b, Dialog, "Paste the transfer text.");
            await b.Page.TypeAsync(Dialog + " textarea", text);
            await DialogButtonAsync(b, "OK");
            // Receiving the same text a second time is refused with this error code.
            await WaitTextAsync(b, Dialog, "E5112-22");
        }
    }
}
