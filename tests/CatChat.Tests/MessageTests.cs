/*
 * Drives two or three signed-in browser pages through the chat client's compose, message listing,
 * conversation and chat-item flows. Each test checks both the rendered page and the command bodies
 * that each page posted. PairAsync prepares every test by publishing one page's profile and adding
 * it as the other page's contact. SendAsync, OpenMessageAsync, OpenConversationAsync and PostAsync
 * then chain the workspace and dialog steps, each ending on a wait for a closed dialog or a shown
 * element, so the next step starts from a settled page. Pages opened here are kept in _pages, and
 * their browser contexts are closed when the test is disposed.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PuppeteerSharp;
using Xunit;
using static CatChat.Tests.Steps;

namespace CatChat.Tests
{
    /// <summary>
    /// A message one identity writes is listed and read by its recipient, who
    /// opens the conversation about it; chat items posted there show, live, in the other's open view.
    /// </summary>
    [Collection("shell")]
    public class MessageTests : IAsyncLifetime
    {
        /// <summary>
        /// Shared by every test class in the "shell" collection: one server process and one
        /// browser, in which each page opens its own context.
        /// </summary>
        readonly ShellFixture _shell;
        /// <summary>
        /// Pages created through PairAsync, so that DisposeAsync can close them; a page passed in
        /// to PairAsync is not added again.
        /// </summary>
        readonly System.Collections.Generic.List<BrowserPage> _pages = new System.Collections.Generic.List<BrowserPage>();

        public MessageTests(ShellFixture shell) { _shell = shell; }

        /// <summary>
        /// Nothing to prepare here: each test signs its own pages in through PairAsync.
        /// </summary>
        public Task InitializeAsync() => Task.CompletedTask;

        /// <summary>The test's browsers are closed, so that they do not keep running beside the next tests.</summary>
        public async Task DisposeAsync()
        {
            // Only the contexts are closed; the shared browser and server stay up for the other
            // tests of the collection.
            foreach (var b in _pages)
                await b.Page.BrowserContext.CloseAsync();
        }

        /// <summary>
        /// Selector of the open dialog; helpers append to it to reach its buttons, editor and
        /// inputs, and DialogClosedAsync waits until it matches nothing.
        /// </summary>
        const string Dialog = ".DialogContainer .DialogPresenterFrame";

        /// <summary>
        /// True when some recorded request body contains every part, in any order and not
        /// necessarily adjacent; for example, Sent(b, "\"Action\":\"message-send\"", "Hello Alice")
        /// matches a body that holds both strings anywhere. With no parts, any recorded post
        /// matches, since All over an empty array is true.
        /// </summary>
        static bool Sent(BrowserPage b, params string[] parts) => b.Posts.Any(p => parts.All(p.Contains));

        /// <summary>Waits for a shown element matching selector whose text contains text, and clicks it in the page (rows re-render).</summary>
        static Task ClickInPageAsync(BrowserPage b, string selector, string text) =>
            b.Page.WaitForFunctionAsync(
                "(s, t) => { const e = [...document.querySelectorAll(s)].find(e => e.offsetParent !== null && e.innerText.includes(t)); if (e) e.click(); return !!e; }",
                new WaitForFunctionOptions { Timeout = 30000 }, selector, text);

        /// <summary>
        /// Matches by substring, so the first visible action button in document order whose caption
        /// contains the text is clicked; it retries for up to 30 s.
        /// </summary>
        static Task ActionAsync(BrowserPage b, string text) => ClickInPageAsync(b, ".WorkspaceItemControl .ActionButtonContainer .ActionCommandButton", text);

        /// <summary>
        /// Clicks OK even when it is greyed; the disabled-OK tests rely on this click being made
        /// and then check that nothing was posted.
        /// </summary>
        static Task DialogOkAsync(BrowserPage b) => ClickInPageAsync(b, Dialog + " .ButtonBar .ActionCommandButton", "OK");

        /// <summary>
        /// The selector is inserted between single quotes in the script, so it must contain no
        /// single quote itself.
        /// </summary>
        static Task DialogClosedAsync(BrowserPage b) =>
            b.Page.WaitForFunctionAsync($"() => !document.querySelector('{Dialog}')", new WaitForFunctionOptions { Timeout = 30000 });

        /// <summary>
        /// Finds the input in the cell after the one whose trimmed text equals the label exactly,
        /// waits for it to show and types into it without clearing it; this is why ReadAMessage
        /// triple-clicks the pre-filled Reply subject before typing.
        /// </summary>
        static async Task TypeAsync(BrowserPage b, string label, string text) =>
            await (await b.ShownAsync($"::-p-xpath(//td[normalize-space()='{label}']/following-sibling::td//input)")).TypeAsync(text);

        /// <summary>Types into the dialog's editor and waits until the editor has passed the text on.</summary>
        static async Task WriteAsync(BrowserPage b, string text)
        {
            // The editor is clicked to take focus, because the keystrokes below go to the page
            // keyboard and not to an element handle.
            await (await b.ShownAsync(Dialog + " .ChatContentEditControl")).ClickAsync();
            await b.Page.Keyboard.TypeAsync(text);
            // A fixed 400 ms pause after typing, before the next step (often OK) relies on the
            // text having been passed on.
            await Task.Delay(400);
        }

        /// <summary>
        /// Bob publishes his profile, Alice (a new one unless given) finds it and adds Bob to her contacts: the recipient her
        /// compose dialog offers. Returns (Alice, Bob, Bob's display name).
        /// </summary>
        async Task<(BrowserPage Alice, BrowserPage Bob, string BobName)> PairAsync(BrowserPage alice = null)
        {
            // Bob is always a new signed-in page and is tracked for disposal.
            var bob = await SignedInAsync(_shell);
            _pages.Add(bob);
            var name = Unique("Bob ");
            // Waits for a titled child in the header's contact control, then clicks the control
            // itself by script rather than by mouse.
            await bob.Page.WaitForSelectorAsync(".ApplicationHeader .ContactControl [title]");
            await bob.Page.EvaluateExpressionAsync("document.querySelector('.ApplicationHeader .ContactControl').click()");
            await bob.ShownAsync(".WorkspaceItemControl .ContactDetailControl");
            // The profile is published under the unique display name, which is what Alice searches
            // for below; the dialog must close before her search starts.
            await ActionAsync(bob, "Publish profile");
            await TypeAsync(bob, "Display Name", name);
            await DialogOkAsync(bob);
            await DialogClosedAsync(bob);
            // When a page is passed in (ReadAMessage passes Bob to pair him with a new Carol), the
            // caller already tracks it, so it is not added again.
            if (alice == null)
                _pages.Add(alice = await SignedInAsync(_shell));
            await alice.Page.TypeAsync(".SearchArgumentControl input", name);
            await alice.Page.ClickAsync(".SearchArgumentControl .ActionCommandButton");
            // The result text appears once the search has finished, which must happen before the
            // result's Actions menu exists.
            await WaitTextAsync(alice, ".SearchResultControl", "records while searching for");
            // Adds the found profile as a contact through the result's context menu; the
            // confirmation dialog shows the key identifier before OK is pressed.
            await ClickAsync(alice, ".SearchResultContainer .ActionCommandButton", "Actions");
            await ClickAsync(alice, ".ContextMenuContainer .MenuItem", "Add contact");
            await WaitTextAsync(alice, Dialog, "Key Identifier");
            await DialogOkAsync(alice);
            await DialogClosedAsync(alice);
            // Both pages end on the workspace, where Write and Messages are offered.
            await HomeAsync(alice);
            await HomeAsync(bob);
            return (alice, bob, name);
        }

        /// <summary>The logo leads to the workspace, which offers the message actions.</summary>
        static async Task HomeAsync(BrowserPage b)
        {
            // After the click, waiting for Write in the action bar confirms that the workspace is
            // shown before callers click its actions.
            await b.Page.ClickAsync(".ApplicationHeader > .HorizontalContainer");
            await WaitTextAsync(b, ".WorkspaceItemControl .ActionButtonContainer", "Write");
        }

        /// <summary>From the workspace: a new message to the contact, sent.</summary>
        static async Task SendAsync(BrowserPage b, string to, string subject, string body)
        {
            await ActionAsync(b, "Write");
            // The recipient is picked from the dialog's contacts, so it must already be a contact,
            // as PairAsync makes Bob.
            await PickAsync(b, Dialog, to);
            await TypeAsync(b, "Subject", subject);
            await WriteAsync(b, body);
            await DialogOkAsync(b);
            await DialogClosedAsync(b);
        }

        /// <summary>The message listing, and the message with the subject opened from it.</summary>
        static async Task OpenMessageAsync(BrowserPage b, string subject)
        {
            // Starts from the workspace so the Messages action is available, whatever was open
            // before.
            await HomeAsync(b);
            await ActionAsync(b, "Messages");
            // Listing rows re-render while loading, so the row is found and clicked in the page
            // instead of through a handle that could go stale.
            await ClickInPageAsync(b, ".MessageListingRow td span", subject);
            await b.ShownAsync(".WorkspaceItemControl .MessageViewControl .ChatContentBody");
        }

        /// <summary>The conversation about the message shown: validated, confirmed, mounted and opened.</summary>
        static async Task OpenConversationAsync(BrowserPage b)
        {
            // The confirmation dialog only appears on the first opening of a conversation
            // (OpenAConversation opens it again with a bare ActionAsync), so this helper suits
            // only the first one.
            await ActionAsync(b, "Conversation");
            await WaitTextAsync(b, Dialog, "Open this conversation?");
            await DialogOkAsync(b);
            await DialogClosedAsync(b);
            await b.ShownAsync(".WorkspaceItemControl .ConversationControl");
        }

        /// <summary>
        /// Returns only once the posted text shows among the conversation's items, so consecutive
        /// posts land in order.
        /// </summary>
        static async Task PostAsync(BrowserPage b, string text)
        {
            await ActionAsync(b, "Post");
            await WriteAsync(b, text);
            await DialogOkAsync(b);
            await DialogClosedAsync(b);
            await WaitTextAsync(b, ".ConversationItemsContainer", text);
        }

        // A new message, the recipient's reply and forward, each with its reference.
        [Fact]
        public async Task WriteReplyAndForwardAMessage()
        {
            var (alice, bob, bobname) = await PairAsync();
            var subject = Unique("Subject ");

            await SendAsync(alice, bobname, subject, "Hello Bob");
            await OpenMessageAsync(bob, subject);
            // Reply pre-fills a reference with relation InResponseTo and shows the original body
            // inside the dialog.
            await ActionAsync(bob, "Reply");
            await WaitTextAsync(bob, Dialog, "InResponseTo");
            await WaitTextAsync(bob, Dialog + " .MessageViewControl", "Hello Bob");
            await WriteAsync(bob, "Hello Alice");
            await DialogOkAsync(bob);
            await DialogClosedAsync(bob);
            // Forward runs on the message still shown after the reply dialog closed; it carries a
            // ForwardedFrom reference, and OK is pressed without picking anyone.
            await ActionAsync(bob, "Forward");
            await WaitTextAsync(bob, Dialog, "ForwardedFrom");
            await DialogOkAsync(bob);
            await DialogClosedAsync(bob);

            await ActionAsync(alice, "Messages");
            // Three rows are awaited in Alice's listing after her own send and Bob's two sends.
            await alice.Page.WaitForFunctionAsync($"() => document.querySelectorAll('.MessageListingRow').length == 3");
            // These checks read the posted command bodies rather than the page: the reply's
            // relation and its text must be in the same message-send command.
            Assert.True(Sent(bob, "\"Action\":\"message-send\"", "\"Relation\":\"InResponseTo\"", "Hello Alice"));
            Assert.True(Sent(bob, "\"Action\":\"message-send\"", "\"Relation\":\"ForwardedFrom\""));
            // Console errors and page exceptions from both pages count.
            Assert.Empty(alice.Errors.Concat(bob.Errors));
        }

        // A message with a link pasted into its text: the link and the text after it go with the message.
        [Fact]
        public async Task PastedLinkAndTheTextAfterItAreSent()
        {
            var (alice, bob, bobname) = await PairAsync();
            var subject = Unique("Subject ");
            await ActionAsync(alice, "Write");
            await PickAsync(alice, Dialog, bobname);
            await TypeAsync(alice, "Subject", subject);
            await WriteAsync(alice, "after the link");
            // Home moves the caret to the start of the text, so the pasted link lands before
            // "after the link".
            await alice.Page.Keyboard.PressAsync("Home");
            // A paste event carrying only a text/uri-list entry is dispatched on the editor; the
            // link points at a page under the server's own URL.
            await alice.Page.EvaluateExpressionAsync($@"(() => {{ const t = new DataTransfer(); t.setData('text/uri-list', '{_shell.Url}tom.html');
                document.querySelector('.ChatContentEditControl').dispatchEvent(new ClipboardEvent('paste', {{ clipboardData: t, bubbles: true }})); }})()");
            // The editor turning the URI into an anchor shows that the paste was handled; the
            // pause then lets the editor pass its content on.
            await alice.ShownAsync(Dialog + " .ChatContentEditControl a");
            await Task.Delay(400);
            await DialogOkAsync(alice);
            await DialogClosedAsync(alice);

            await OpenMessageAsync(bob, subject);
            await WaitTextAsync(bob, ".MessageViewControl .ChatContentBody", "after the link");
            // The sent command must carry both the link and the text that follows it.
            Assert.True(Sent(alice, "\"Action\":\"message-send\"", "tom.html", "after the link"));
        }

        // With no recipient: OK stays greyed and sends nothing; picking the recipient sends it.
        [Fact]
        public async Task MessageWithoutRecipientIsNotSent()
        {
            var (alice, _, bobname) = await PairAsync();
            await ActionAsync(alice, "Write");
            await TypeAsync(alice, "Subject", Unique("Subject "));
            await WriteAsync(alice, "no one yet");

            // With subject and body present but no recipient, OK is disabled.
            await alice.ShownAsync(Dialog + " .ButtonBar .ActionButtonDisabled");
            // OK is clicked anyway; the 1 s pause gives a send that must not happen time to be
            // posted before the assertion.
            await DialogOkAsync(alice);
            await Task.Delay(1000);
            Assert.False(Sent(alice, "\"Action\":\"message-send\""));
            // After the recipient is picked, the same dialog sends, and its command carries a
            // recipient permission.
            await PickAsync(alice, Dialog, bobname);
            await DialogOkAsync(alice);
            await DialogClosedAsync(alice);
            Assert.True(Sent(alice, "\"Action\":\"message-send\"", "\"Permission\":\"recipient\""));
        }

        // With the subject typed last: it enables OK; erased, it greys OK again and nothing is sent.
        [Fact]
        public async Task SubjectTypedLastEnablesOk()
        {
            var (alice, _, bobname) = await PairAsync();
            var subject = Unique("Ferry times ");
            await ActionAsync(alice, "Write");
            await PickAsync(alice, Dialog, bobname);
            await WriteAsync(alice, "at nine");
            // One character is enough to enable OK once a recipient and a body are in place.
            await TypeAsync(alice, "Subject", "x");
            await alice.ShownAsync(Dialog + " .ButtonBar .ActionButtonEnabled");
            // The subject input still has focus after TypeAsync, so Backspace empties it.
            await alice.Page.Keyboard.PressAsync("Backspace");
            await alice.ShownAsync(Dialog + " .ButtonBar .ActionButtonDisabled");
            await DialogOkAsync(alice);
            await Task.Delay(1000);
            Assert.False(Sent(alice, "\"Action\":\"message-send\""));

            // The unique subject is typed into the now empty field, and the sent command carries
            // it along with the body.
            await TypeAsync(alice, "Subject", subject);
            await DialogOkAsync(alice);
            await DialogClosedAsync(alice);
            Assert.True(Sent(alice, "\"Action\":\"message-send\"", subject, "at nine"));
        }

        // A file picked with Attach and one pasted into the text go with the message, once each.
        [Fact]
        public async Task AttachFilesWhileComposingAndByPasting()
        {
            var (alice, bob, bobname) = await PairAsync();
            var subject = Unique("Subject ");
            // The file name is built with Unique, so it can be found in the dialog's upload list
            // and among the received attachments.
            var file = Path.Combine(Path.GetTempPath(), Unique("note") + ".txt");
            File.WriteAllText(file, "attached text");
            await ActionAsync(alice, "Write");
            await PickAsync(alice, Dialog, bobname);
            await TypeAsync(alice, "Subject", subject);
            // The wait for the file chooser starts before the click, because the chooser opens
            // during the click and would otherwise be missed.
            var chooser = alice.Page.WaitForFileChooserAsync();
            await ClickAsync(alice, Dialog + " .ActionCommandButton", "Attach");
            await (await chooser).AcceptAsync(file);
            await WaitTextAsync(alice, Dialog + " .FileUploadResult", Path.GetFileName(file));
            await WriteAsync(alice, "see the files");
            // A paste carrying a File item is dispatched on the editor, adding a second attachment
            // without using the chooser.
            await alice.Page.EvaluateExpressionAsync(@"(() => { const t = new DataTransfer(); t.items.add(new File(['pasted text'], 'pasted.txt', { type: 'text/plain' }));
                document.querySelector('.ChatContentEditControl').dispatchEvent(new ClipboardEvent('paste', { clipboardData: t, bubbles: true })); })()");
            await WaitTextAsync(alice, Dialog + " .FileUploadResult", "pasted.txt");
            await DialogOkAsync(alice);
            await DialogClosedAsync(alice);

            await OpenMessageAsync(bob, subject);
            await WaitTextAsync(bob, ".ChatAttachmentContainer", "pasted.txt");
            // Two attachment controls, one per file, so neither file went with the message twice.
            Assert.Equal(2, await bob.Page.EvaluateExpressionAsync<int>("document.querySelectorAll('.ChatAttachmentContainer .AttachmentControl').length"));
            // Opening the pasted attachment shows its contents in the workspace.
            await ClickInPageAsync(bob, ".ChatAttachmentContainer .ActionLink", "pasted.txt");
            await WaitTextAsync(bob, ".WorkspaceItemControl", "pasted text");
        }

        // Chat items posted into the conversation, one with an image inserted inline; an empty one is not sent.
        [Fact]
        public async Task PostChatItemsIntoAConversation()
        {
            var (alice, bob, bobname) = await PairAsync();
            var subject = Unique("Subject ");
            await SendAsync(alice, bobname, subject, "Let us talk");
            await OpenMessageAsync(bob, subject);
            await OpenConversationAsync(bob);

            // An empty Post dialog has OK disabled; clicking it must post no chat-item command
            // within the 1 s pause.
            await ActionAsync(bob, "Post");
            await bob.ShownAsync(Dialog + " .ButtonBar .ActionButtonDisabled");
            await DialogOkAsync(bob);
            await Task.Delay(1000);
            Assert.False(Sent(bob, "\"Action\":\"chat-item\""));
            await WriteAsync(bob, "first item ");
            var image = Path.Combine(Path.GetTempPath(), Unique("dot") + ".png");
            // The embedded base64 bytes are written to a temporary .png file; only its file name
            // is checked later.
            File.WriteAllBytes(image, System.Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));
            // As with Attach, the chooser wait starts before the Image click.
            var chooser = bob.Page.WaitForFileChooserAsync();
            await ClickAsync(bob, Dialog + " .ActionCommandButton", "Image");
            await (await chooser).AcceptAsync(image);
            // The image shows inline in the editor before OK is pressed.
            await bob.ShownAsync(Dialog + " .ChatContentEditControl img");
            await Task.Delay(400);
            await DialogOkAsync(bob);
            await DialogClosedAsync(bob);
            await WaitTextAsync(bob, ".ConversationItemsContainer", "first item");
            // The posted item shows an img whose src contains the uploaded file's name.
            await bob.ShownAsync($".ConversationItemsContainer img[src*='{Path.GetFileName(image)}']");
            await PostAsync(bob, "second item");

            // The chat-item command carries the image inline as markup.
            Assert.True(Sent(bob, "\"Action\":\"chat-item\"", "<img"));
            Assert.Empty(bob.Errors);
        }

        // The recipient reads the message: participants, body, and the messages of its conversation; a recipient
        // the forward adds reads the forward and opens its conversation.
        [Fact]
        public async Task ReadAMessage()
        {
            var (alice, bob, bobname) = await PairAsync();
            // Bob is passed in, so Carol publishes a profile and Bob adds her as a contact; the
            // first returned page is Bob again and is discarded.
            var (_, carol, carolname) = await PairAsync(bob);
            var subject = Unique("Subject ");
            await SendAsync(alice, bobname, subject, "The body text");

            await OpenMessageAsync(bob, subject);
            await ActionAsync(bob, "Reply");
            // The subject field is fetched directly so it can be triple-clicked, which selects the
            // pre-filled subject so the typing replaces it.
            var subjectfield = await bob.ShownAsync("::-p-xpath(//td[normalize-space()='Subject']/following-sibling::td//input)");
            await subjectfield.ClickAsync(new PuppeteerSharp.Input.ClickOptions { Count = 3 });
            await subjectfield.TypeAsync(Unique("Answer "));
            await WriteAsync(bob, "A reply");
            await DialogOkAsync(bob);
            await DialogClosedAsync(bob);
            // The original message is reopened so its view lists the reply among its related
            // messages.
            await OpenMessageAsync(bob, subject);

            await WaitTextAsync(bob, ".MessageViewControl header", subject);
            await WaitTextAsync(bob, ".MessageViewControl .ChatContentBody", "The body text");
            await WaitTextAsync(bob, ".MessageViewControl .ListingTable", "Recipients");
            await WaitTextAsync(bob, ".MessageViewControl", "Related Messages");
            // Two related rows are expected, for the original and its reply, with exactly one of
            // them highlighted.
            await bob.Page.WaitForFunctionAsync("() => document.querySelectorAll('.MessageViewControl .MessageListingRow').length == 2");
            Assert.Equal(1, await bob.Page.EvaluateExpressionAsync<int>("document.querySelectorAll('.MessageViewControl .MessageListingRow.HighlightRow').length"));
            Assert.Empty(bob.Errors);

            // Forwarding from the message view adds Carol as a recipient; she then finds the
            // message under the original subject, showing the note as its body and Bob among its
            // participants.
            await ActionAsync(bob, "Forward");
            await PickAsync(bob, Dialog, carolname);
            await WriteAsync(bob, "For Carol");
            await DialogOkAsync(bob);
            await DialogClosedAsync(bob);
            await OpenMessageAsync(carol, subject);
            await WaitTextAsync(carol, ".MessageViewControl header", subject);
            await WaitTextAsync(carol, ".MessageViewControl .ChatContentBody", "For Carol");
            await WaitTextAsync(carol, ".MessageViewControl .ListingTable", bobname);
            await WaitTextAsync(carol, ".MessageViewControl .ListingTable", "Recipients");
            await OpenConversationAsync(carol);
            // The conversation's heading is the original subject followed by " (conversation)".
            await WaitTextAsync(carol, ".ConversationControl h1", subject + " (conversation)");
            Assert.Empty(carol.Errors);
        }

        // The two messages Alice sent are listed for Bob, newest first.
        [Fact]
        public async Task ListMessages()
        {
            var (alice, bob, bobname) = await PairAsync();
            var first = Unique("First ");
            var second = Unique("Second ");
            await SendAsync(alice, bobname, first, "one");
            await SendAsync(alice, bobname, second, "two");

            await ActionAsync(bob, "Messages");
            // Waiting for the second subject makes sure the later message is listed before the
            // rows are read.
            await WaitTextAsync(bob, ".TableControlBody", second);
            // Row texts are read in document order, so rows[0] is the top row, which must be the
            // newer message.
            var rows = await bob.Page.EvaluateExpressionAsync<string[]>("[...document.querySelectorAll('.MessageListingRow')].map(r => r.innerText)");
            Assert.Equal(2, rows.Length);
            Assert.Contains(second, rows[0]);
            Assert.Contains(first, rows[1]);
            // The listing is fetched through a request whose body names message-listing as the
            // requested result.
            Assert.True(Sent(bob, "\"ResultRequested\":\"message-listing\""));
        }

        // Validated, confirmed and mounted on first opening; opened at once the next time.
        [Fact]
        public async Task OpenAConversation()
        {
            var (alice, bob, bobname) = await PairAsync();
            var subject = Unique("Subject ");
            await SendAsync(alice, bobname, subject, "Let us talk");
            await OpenMessageAsync(bob, subject);

            await OpenConversationAsync(bob);
            await WaitTextAsync(bob, ".ConversationControl h1", subject + " (conversation)");
            await WaitTextAsync(bob, ".ConversationControl", "No messages yet.");
            // The first opening posts a validate command for a ChatConversation collection,
            // followed by a mount.
            Assert.True(Sent(bob, "\"Action\":\"validate\"", "\"CollectionTemplate\":\"ChatConversation\""));
            Assert.True(Sent(bob, "\"Action\":\"mount\""));
            // The second opening clicks Conversation without any confirmation, and only one mount
            // command is recorded across both openings.
            await OpenMessageAsync(bob, subject);
            await ActionAsync(bob, "Conversation");
            await WaitTextAsync(bob, ".ConversationControl h1", subject + " (conversation)");
            Assert.Single(bob.Posts.Where(p => p.Contains("\"Action\":\"mount\"")));
        }

        // The Mount action of a message opens the conversation about it by its collection URI.
        [Fact]
        public async Task MountTheConversationOfAMessageByItsCollectionUri()
        {
            var (alice, bob, bobname) = await PairAsync();
            var subject = Unique("Subject ");
            await SendAsync(alice, bobname, subject, "Mount this");
            await OpenMessageAsync(bob, subject);

            await ActionAsync(bob, "Mount");
            // Waits until the dialog's first input holds a URI starting with chat:conversation/;
            // the ?. keeps the wait going while no input exists yet.
            await bob.Page.WaitForFunctionAsync($"() => document.querySelector('{Dialog} input')?.value.startsWith('chat:conversation/')", new WaitForFunctionOptions { Timeout = 30000 });
            // Two OKs: the first submits the URI, and the second confirms once the dialog reads
            // "Ready to create."
            await DialogOkAsync(bob);
            await WaitTextAsync(bob, Dialog, "Ready to create.");
            await DialogOkAsync(bob);

            await WaitTextAsync(bob, ".WorkspaceItemControl .ConversationControl h1", subject + " (conversation)");
            // The URI is checked through a collection-status command whose body carries it.
            Assert.True(Sent(bob, "\"Action\":\"collection-status\"", "\"CollectionURI\":\"chat:conversation/"));
        }

        // The newest chat items first; the older ones are read when the page is scrolled to its end.
        [Fact]
        public async Task ReadAConversationWithOlderItemsOnScroll()
        {
            var (alice, bob, bobname) = await PairAsync();
            var subject = Unique("Subject ");
            await SendAsync(alice, bobname, subject, "Let us talk");
            await OpenMessageAsync(bob, subject);
            await OpenConversationAsync(bob);
            // Six items are posted in turn, each awaited until shown.
            for (var i = 1; i <= 6; i++)
                await PostAsync(bob, "item number " + i);

            // Before scrolling, item 1 is not shown and newer items come first, so item 6 appears
            // above item 2.
            var shown = await bob.Page.EvaluateExpressionAsync<string>("document.querySelector('.ConversationItemsContainer').innerText");
            Assert.DoesNotContain("item number 1", shown);
            Assert.True(shown.IndexOf("item number 6") < shown.IndexOf("item number 2"));
            // A 300 px high viewport makes the page scrollable, so scrolling to its end loads
            // older items through a request with the ChangeTimeBefore property.
            await bob.Page.SetViewportAsync(new ViewPortOptions { Width = 1280, Height = 300 });
            await bob.Page.EvaluateExpressionAsync("window.scrollTo(0, document.body.scrollHeight)");
            await WaitTextAsync(bob, ".ConversationItemsContainer", "item number 1");
            Assert.True(Sent(bob, "\"Property\":\"ChangeTimeBefore\""));
        }

        // Bob's chat item shows in Alice's open conversation; her console lines reach the server's log.
        [Fact]
        public async Task LiveUpdatesAndLogForwarding()
        {
            var (alice, bob, bobname) = await PairAsync();
            var subject = Unique("Subject ");
            await SendAsync(alice, bobname, subject, "Let us talk");
            await OpenMessageAsync(bob, subject);
            // Both pages open the conversation, and Alice's view stays open while Bob posts.
            await OpenConversationAsync(bob);
            await OpenMessageAsync(alice, subject);
            await OpenConversationAsync(alice);

            var text = Unique("live ");
            await PostAsync(bob, text);
            // Alice does not reload, so her view must receive Bob's item while it is open.
            await WaitTextAsync(alice, ".ConversationItemsContainer", text);

            var line = Unique("console line ");
            // The line is placed in single quotes inside the script, so it must contain none.
            await alice.Page.EvaluateExpressionAsync($"console.warn('{line}')");
            // Polls the server's captured output up to 50 times, 200 ms apart (about 10 s), before
            // the final assertion.
            for (var i = 0; i < 50 && !_shell.ServerLog.Contains(line); i++)
                await Task.Delay(200);
            Assert.Contains(line, _shell.ServerLog);
        }
    }
}
