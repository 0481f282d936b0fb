/*
 * Checks contact publishing and lookup end to end with two or three signed-in pages on the shared
 * shell: one page publishes a profile under a unique display name and keyword, and another
 * searches that keyword to view, add or list the result. Most flows start from OwnPageAsync and
 * move through PublishProfileAsync, SearchAsync, AddFoundAsync and ContactsAsync. DialogOkAsync
 * confirms dialogs, and a dialog counts as closed only once its frame leaves the DOM. Assertions
 * combine visible text, Sent over the page's recorded posts, and an empty b.Errors.
 */
using System.Linq;
using System.Threading.Tasks;
using PuppeteerSharp;
using Xunit;
using static CatChat.Tests.Steps;

namespace CatChat.Tests
{
    /// <summary>
    /// A profile one identity publishes is what another finds, views, adds and lists.
    /// </summary>
    [Collection("shell")]
    public class ContactsTests
    {
        /// <summary>
        /// Fixture shared by the xUnit "shell" collection; each SignedInAsync call takes it.
        /// </summary>
        readonly ShellFixture _shell;

        public ContactsTests(ShellFixture shell) { _shell = shell; }

        /// <summary>
        /// The presenter frame inside the container; DialogClosedAsync treats its removal from the
        /// DOM as the dialog closing.
        /// </summary>
        const string Dialog = ".DialogContainer .DialogPresenterFrame";

        /// <summary>
        /// True only when a single post contains every part. If the action is in one post and the
        /// template is in another, the result is false.
        /// </summary>
        static bool Sent(BrowserPage b, params string[] parts) => b.Posts.Any(p => parts.All(p.Contains));

        /// <summary>The header's user: the signed-in identity's own contact page.</summary>
        static async Task OwnPageAsync(BrowserPage b)
        {
            // Waits until the header contact carries a title attribute, then clicks it through a
            // script, and waits for the own contact page's detail control.
            await b.Page.WaitForSelectorAsync(".ApplicationHeader .ContactControl [title]");
            await b.Page.EvaluateExpressionAsync("document.querySelector('.ApplicationHeader .ContactControl').click()");
            await b.ShownAsync(".WorkspaceItemControl .ContactDetailControl");
        }

        /// <summary>
        /// Only buttons in the workspace item's action container are matched, by their text.
        /// </summary>
        static Task ActionAsync(BrowserPage b, string text) => ClickAsync(b, ".WorkspaceItemControl .ActionButtonContainer .ActionCommandButton", text);

        /// <summary>
        /// The XPath takes the input in a cell following the cell whose normalised text equals
        /// label exactly. The text is typed onto the current value without clearing it.
        /// </summary>
        static async Task TypeAsync(BrowserPage b, string label, string text) =>
            await (await b.ShownAsync($"::-p-xpath(//td[normalize-space()='{label}']/following-sibling::td//input)")).TypeAsync(text);

        /// <summary>
        /// With enabled true, only an OK carrying ActionButtonEnabled matches, so the form must
        /// accept its input first. The default matches OK in any state, which lets
        /// PublishWithoutDisplayName press a disabled OK.
        /// </summary>
        static Task DialogOkAsync(BrowserPage b, bool enabled = false) =>
            ClickAsync(b, Dialog + " .ButtonBar .ActionCommandButton" + (enabled ? ".ActionButtonEnabled" : ""), "OK");

        /// <summary>
        /// Waits up to 30 seconds for the dialog frame to leave the DOM.
        /// </summary>
        static Task DialogClosedAsync(BrowserPage b) =>
            b.Page.WaitForFunctionAsync($"() => !document.querySelector('{Dialog}')", new WaitForFunctionOptions { Timeout = 30000 });

        /// <summary>Publishes the signed-in identity's profile from its own page.</summary>
        static async Task PublishProfileAsync(BrowserPage b, string name, string keywords)
        {
            await OwnPageAsync(b);
            await ActionAsync(b, "Publish profile");
            await TypeAsync(b, "Display Name", name);
            await TypeAsync(b, "Catalog Keywords", keywords);
            await DialogOkAsync(b, true);
            await DialogClosedAsync(b);
            // The contact detail header showing the new name confirms the publication took effect
            // on the page.
            await WaitTextAsync(b, ".ContactDetailControl header", name);
        }

        static async Task SearchAsync(BrowserPage b, string text)
        {
            // A triple click selects the search box's existing text, so typing replaces an earlier
            // search.
            await b.Page.ClickAsync(".SearchArgumentControl input", new PuppeteerSharp.Input.ClickOptions { Count = 3 });
            await b.Page.TypeAsync(".SearchArgumentControl input", text);
            await b.Page.ClickAsync(".SearchArgumentControl .ActionCommandButton");
            // The banner echoes the searched text, which ties the wait to this search's result
            // rather than an earlier one.
            await WaitTextAsync(b, ".SearchResultControl", "records while searching for " + text);
        }

        /// <summary>Finds the published profile by its keyword and adds it from the result's menu.</summary>
        static async Task AddFoundAsync(BrowserPage b, string keyword, string name)
        {
            await SearchAsync(b, keyword);
            await ClickAsync(b, ".SearchResultContainer .ActionCommandButton", "Actions");
            await ClickAsync(b, ".ContextMenuContainer .MenuItem", "Add contact");
            // The add dialog must show the found contact's name before OK.
            await WaitTextAsync(b, Dialog + " .ContactAddControl", name);
            await DialogOkAsync(b, true);
            await DialogClosedAsync(b);
        }

        static async Task ContactsAsync(BrowserPage b)
        {
            await OwnPageAsync(b);
            await ActionAsync(b, "Contacts");
            // Waits for at least one contact row, so this helper suits only identities that have
            // added contacts.
            await b.ShownAsync(".WorkspaceItemControl .TableControlBody .ContactControl");
        }

        // The profile shows on the identity's own page.
        [Fact]
        public async Task PublishMyProfile()
        {
            var b = await SignedInAsync(_shell);
            var name = Unique("Name ");
            var keyword = Unique("kw");

            await PublishProfileAsync(b, name, keyword);

            await WaitTextAsync(b, ".ContactManifestItemsContainer", "Profile");
            await WaitTextAsync(b, ".ContactManifestItemsContainer", keyword);
            // One post must hold the publish action, the UserManifest template, this display name
            // and the public user name.
            Assert.True(Sent(b, "\"Action\":\"manifest-publish\"", "\"Template\":\"UserManifest\"", $"\"DisplayName\":\"{name}\"", "\"UserName\":\"public\""));
            Assert.Empty(b.Errors);
        }

        // With OK before a display name: OK is greyed, the refusal shows, OK returns to the form.
        [Fact]
        public async Task PublishWithoutDisplayName()
        {
            var b = await SignedInAsync(_shell);
            await OwnPageAsync(b);
            await ActionAsync(b, "Publish profile");
            // Before a name is typed, OK carries ActionButtonDisabled.
            await b.ShownAsync(Dialog + " .ButtonBar .ActionButtonDisabled");

            // The disabled OK is pressed anyway, and the refusal text appears.
            await DialogOkAsync(b);
            await WaitTextAsync(b, Dialog, "a publication needs a display name");
            // OK on the refusal returns to the form.
            await DialogOkAsync(b);
            var name = Unique("Name ");
            await TypeAsync(b, "Display Name", name);
            // With a name typed, OK must now be enabled.
            await DialogOkAsync(b, true);

            await DialogClosedAsync(b);
            await WaitTextAsync(b, ".ContactDetailControl header", name);
        }

        // Another identity's profile, found by its keyword, its author clicked through to the contact's page.
        [Fact]
        public async Task ViewAContact()
        {
            var bob = await SignedInAsync(_shell);
            var name = Unique("Bob ");
            var keyword = Unique("kw");
            await PublishProfileAsync(bob, name, keyword);
            // A separate signed-in page searches for Bob's profile.
            var alice = await SignedInAsync(_shell);

            await SearchAsync(alice, keyword);
            await WaitTextAsync(alice, ".SearchResultContainer .AuthorControl", name);
            // Clicking the result's author contact opens that contact's page.
            await alice.Page.ClickAsync(".SearchResultContainer .AuthorControl .ContactControl");

            await WaitTextAsync(alice, ".ContactDetailControl header", name);
            await WaitTextAsync(alice, ".ContactDetailControl", "Key identifier");
            await WaitTextAsync(alice, ".ContactManifestItemsContainer", keyword);
            // The two fragments are checked by separate Sent calls, so they may come from
            // different posts.
            Assert.True(Sent(alice, "\"Action\":\"contact-lookup\""));
            Assert.True(Sent(alice, "\"ResultRequested\":\"manifest\""));
            Assert.Empty(alice.Errors);
        }

        // From the contact's page, confirmed on the contact card; the contact is then listed and offered no more.
        [Fact]
        public async Task AddAContact()
        {
            var bob = await SignedInAsync(_shell);
            var name = Unique("Bob ");
            var keyword = Unique("kw");
            await PublishProfileAsync(bob, name, keyword);
            var alice = await SignedInAsync(_shell);
            await SearchAsync(alice, keyword);
            // Clicking the result's header also reaches the contact's page.
            await alice.Page.ClickAsync(".SearchResultContainer header");
            await WaitTextAsync(alice, ".ContactDetailControl header", name);

            await ActionAsync(alice, "Add contact");
            await WaitTextAsync(alice, Dialog + " .ContactAddControl", "Key Identifier");
            await WaitTextAsync(alice, Dialog + " .ContactAddControl .DateTimeControl", ":");
            await DialogOkAsync(alice, true);
            await DialogClosedAsync(alice);

            // The add post must carry the contact-add action and the "@/contacts" logical path
            // together.
            Assert.True(Sent(alice, "\"Action\":\"contact-add\"", "\"LogicalPath\":\"@/contacts\""));
            await ContactsAsync(alice);
            await WaitTextAsync(alice, ".WorkspaceItemControl .TableControlBody", name);
            await SearchAsync(alice, keyword);
            // After the add, the search result's Actions button is hidden (display none), so
            // adding is no longer offered.
            await alice.Page.WaitForFunctionAsync("() => getComputedStyle(document.querySelector('.SearchResultContainer .ActionCommandButton')).display == 'none'");
        }

        // Two contacts listed; a row's contact leads to that contact's page.
        [Fact]
        public async Task ListMyContacts()
        {
            var keyword = Unique("kw");
            var names = new[] { Unique("Bob "), Unique("Carol ") };
            // Each profile is published from its own sign-in. Its keywords are the name's first
            // word plus the shared keyword, so a name "Bob x" gives keywords "Bob " followed by
            // that keyword.
            foreach (var n in names)
                await PublishProfileAsync(await SignedInAsync(_shell), n, n.Split(' ')[0] + " " + keyword);
            var alice = await SignedInAsync(_shell);
            await AddFoundAsync(alice, "Bob " + keyword, names[0]);
            await AddFoundAsync(alice, "Carol " + keyword, names[1]);

            await ContactsAsync(alice);
            await WaitTextAsync(alice, ".WorkspaceItemControl .TableControlBody", names[0]);
            await WaitTextAsync(alice, ".WorkspaceItemControl .TableControlBody", names[1]);
            // Exactly two rows means both adds landed and nothing else is listed.
            Assert.Equal(2, await alice.Page.EvaluateExpressionAsync<int>("document.querySelectorAll('.WorkspaceItemControl .TableControlBody tr').length"));

            // A row's contact control leads to that contact's page.
            await ClickAsync(alice, ".WorkspaceItemControl .TableControlBody .ContactControl", names[1]);
            await WaitTextAsync(alice, ".ContactDetailControl header", names[1]);
        }

        // A contact published with participants picked from my contacts, one removed, one granted write;
        // the participant sees it on the contact's page.
        [Fact]
        public async Task PublishAContactWithAccessControl()
        {
            var bob = await SignedInAsync(_shell);
            var bobname = Unique("Bob ");
            var keyword = Unique("kw");
            await PublishProfileAsync(bob, bobname, keyword);
            var alice = await SignedInAsync(_shell);
            await AddFoundAsync(alice, keyword, bobname);
            await ContactsAsync(alice);
            await ClickAsync(alice, ".WorkspaceItemControl .TableControlBody .ContactControl", bobname);
            await WaitTextAsync(alice, ".ContactDetailControl header", bobname);

            await ActionAsync(alice, "Publish contact");
            // The access table is the last tbody of the publish form's top-level table.
            const string acl = Dialog + " .PublishControl > table > tbody:last-child";
            await PickAsync(alice, acl, bobname);
            // A picked participant first shows as pending.
            await WaitTextAsync(alice, acl + " .TableControlBody", "pending");
            await ClickAsync(alice, acl + " .TableControlBody .ActionCommandButton", "Actions");
            await ClickAsync(alice, ".ContextMenuContainer .MenuItem", "Remove");
            // Removal is confirmed by the table having no rows left.
            await alice.Page.WaitForFunctionAsync($"() => !document.querySelector('{acl} .TableControlBody tr')");
            // The participant is picked again so write can be granted on a fresh row.
            await PickAsync(alice, acl, bobname);
            await ClickAsync(alice, acl + " .TableControlBody .ActionCommandButton", "Actions");
            await ClickAsync(alice, ".ContextMenuContainer .MenuItem", "Grant write");
            await WaitTextAsync(alice, acl + " .TableControlBody", "write");
            var card = Unique("Card ");
            await TypeAsync(alice, "Display Name", card);
            await DialogOkAsync(alice, true);
            await DialogClosedAsync(alice);

            // The publish post must hold the ContactManifest template and a write permission.
            Assert.True(Sent(alice, "\"Action\":\"manifest-publish\"", "\"Template\":\"ContactManifest\"", "\"Permission\":\"write\""));
            await WaitTextAsync(alice, ".ContactManifestItemsContainer", card);
            // Bob seeing the card on his own page shows the contact was published to him as a
            // participant.
            await OwnPageAsync(bob);
            await WaitTextAsync(bob, ".ContactManifestItemsContainer", card);
            Assert.Empty(alice.Errors);
        }

        // An item dropped on the workspace, published from its page; the search finds the publication.
        [Fact]
        public async Task PublishAnItem()
        {
            var b = await SignedInAsync(_shell);
            var file = Unique("f") + ".html";
            // Returns to the workspace root, where the drop target's table panel is shown.
            await b.Page.ClickAsync(".ApplicationHeader .HorizontalContainer");
            await b.ShownAsync(".WorkspaceItemControl .TableControlPanel");
            // Simulates a file drop: an HTML File goes into a DataTransfer and is dispatched as a
            // bubbling drop on body at 5 pixels inside the workspace item's top-left corner, so a
            // handler that places drops by their coordinates sees the workspace.
            await b.Page.EvaluateFunctionAsync(@"name => {
                const r = document.querySelector('.WorkspaceItemControl').getBoundingClientRect(), dt = new DataTransfer();
                dt.items.add(new File(['<p>notes</p>'], name, { type: 'text/html' }));
                document.body.dispatchEvent(new DragEvent('drop', { dataTransfer: dt, bubbles: true, clientX: r.left + 5, clientY: r.top + 5 }));
            }", file);
            // The dropped file is listed under its name; opening it shows its own actions, Delete
            // among them.
            await ClickAsync(b, ".WorkspaceItemControl .TableControlBody .ActionLink", file);
            await WaitTextAsync(b, ".WorkspaceItemControl .ActionButtonContainer", "Delete");

            await ActionAsync(b, "Publish");
            await WaitTextAsync(b, Dialog, "Publication");
            var title = Unique("Title ");
            var keyword = Unique("kw");
            await TypeAsync(b, "Display Name", title);
            await TypeAsync(b, "Catalog Keywords", keyword);
            await DialogOkAsync(b, true);
            await DialogClosedAsync(b);

            // The publication's logical path is "/" followed by the dropped file's name.
            Assert.True(Sent(b, "\"Action\":\"manifest-publish\"", "\"Template\":\"PublicationManifest\"", "\"LogicalPath\":\"/" + file + "\""));
            await SearchAsync(b, keyword);
            await WaitTextAsync(b, ".SearchResultContainer header", title);
        }

        // The access control a profile is published with decides who finds it: without "public" no one else does.
        [Fact]
        public async Task ProfileWithoutPublicReadIsNotFound()
        {
            var alice = await SignedInAsync(_shell);
            var keyword = Unique("kw");
            await OwnPageAsync(alice);
            await ActionAsync(alice, "Publish profile");
            const string acl = Dialog + " .PublishControl > table > tbody:last-child";
            // The profile form's access table starts with a public row, which is removed next.
            await WaitTextAsync(alice, acl + " .TableControlBody", "public");
            await ClickAsync(alice, acl + " .TableControlBody .ActionCommandButton", "Actions");
            await ClickAsync(alice, ".ContextMenuContainer .MenuItem", "Remove");
            await alice.Page.WaitForFunctionAsync($"() => !document.querySelector('{acl} .TableControlBody tr')");
            await TypeAsync(alice, "Display Name", Unique("Name "));
            await TypeAsync(alice, "Catalog Keywords", keyword);
            await DialogOkAsync(alice, true);
            await DialogClosedAsync(alice);
            // Alice still finds her own profile without the public row.
            await SearchAsync(alice, keyword);
            await alice.ShownAsync(".SearchResultContainer");

            var bob = await SignedInAsync(_shell);
            await SearchAsync(bob, keyword);
            // Bob's search for the same keyword reports zero records.
            await WaitTextAsync(bob, ".SearchResultControl", "found 0 records");
        }
    }
}
