/*
 * Drives the browser shell through collection and repository flows in the workspace. Each fact
 * signs in through Steps.SignedInAsync, builds state with the private helpers, and asserts on
 * dialog text, page text, or JSON fragments found in b.Posts. StartCreateAsync opens the create
 * form. CreateAsync fills and confirms that form and ends on the collection's page through
 * CollectionPageAsync. HomeAsync returns to the workspace root, while UnMountAsync and
 * ConnectAsync end with the dialog emptied, so the next helper starts from a closed dialog. A
 * second collection with the same display name is refused (ASecondCollectionCannotTakeAPathInUse),
 * so names come from Steps.Unique.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PuppeteerSharp;
using Xunit;

namespace CatChat.Tests
{
    /// <summary>
    /// Collections and repositories, from the actions of the workspace and of a collection's page.
    /// </summary>
    [Collection("shell")]
    public class CollectionTests
    {
        /// <summary>
        /// Scope prefix for dialog queries. The closed-dialog waits read this element's innerText,
        /// so they expect the container to stay in the page with empty text rather than be removed.
        /// </summary>
        const string Dialog = ".DialogContainer";
        /// <summary>
        /// Fixture shared by the xUnit "shell" collection; every fact hands it to
        /// Steps.SignedInAsync.
        /// </summary>
        readonly ShellFixture _shell;

        public CollectionTests(ShellFixture shell) { _shell = shell; }

        /// <summary>
        /// Workspace actions such as "New collection", "Unmount" and "Settings" sit in the
        /// workspace item control, outside the dialog, and are matched by their text.
        /// </summary>
        static Task ActionAsync(BrowserPage b, string text) => Steps.ClickAsync(b, ".WorkspaceItemControl .ActionCommandButton", text);

        /// <summary>
        /// Only the dialog's button bar is searched, so an OK or Cancel elsewhere on the page is
        /// never the one clicked.
        /// </summary>
        static Task ButtonAsync(BrowserPage b, string text) => Steps.ClickAsync(b, Dialog + " .ButtonBar .ActionCommandButton", text);

        /// <summary>Replaces the text of the input in the dialog's row labelled label.</summary>
        static async Task TypeRowAsync(BrowserPage b, string label, string text)
        {
            // The script finds the dialog row whose first cell's trimmed text ends with label and
            // returns that row's input. WaitForFunctionAsync keeps polling while the result is
            // null or undefined, for up to 30 seconds, and the resolved handle is cast to an
            // element handle.
            var input = (IElementHandle)await b.Page.WaitForFunctionAsync(
                "(d, l) => { const r = [...document.querySelectorAll(d + ' tr')].find(r => r.cells[0] && r.cells[0].innerText.trim().endsWith(l)); return r && r.querySelector('input'); }",
                new WaitForFunctionOptions { Timeout = 30000 }, Dialog, label);
            // Selecting the whole value and pressing Backspace empties the input, so the typed
            // text replaces the old value. With text "" the field is left blank, which
            // AClearedDisplayNameIsRefused relies on.
            await input.EvaluateFunctionAsync("e => e.select()");
            await input.PressAsync("Backspace");
            await input.TypeAsync(text);
            // Tab moves focus out of the input, so a change handled on blur has fired before any
            // button is pressed.
            await b.Page.Keyboard.PressAsync("Tab");
        }

        /// <summary>
        /// Same row lookup as TypeRowAsync, but evaluated once without waiting. If no row matches,
        /// find yields undefined and the script throws, so callers first wait for the filled form.
        /// </summary>
        static Task<string> ValueAsync(BrowserPage b, string label) => b.Page.EvaluateFunctionAsync<string>(
            "(d, l) => [...document.querySelectorAll(d + ' tr')].find(r => r.cells[0] && r.cells[0].innerText.trim().endsWith(l)).querySelector('input').value", Dialog, label);

        /// <summary>From the workspace to the create form with the "Notes" template picked.</summary>
        static async Task StartCreateAsync(BrowserPage b)
        {
            await ActionAsync(b, "New collection");
            await Steps.ClickAsync(b, Dialog + " .ActionLink", "Create a New Collection");
            // The template drop-down fills after the dialog opens, so the pick waits until a row
            // containing "Notes" exists.
            await b.Page.WaitForFunctionAsync("() => [...document.querySelectorAll('.DialogContainer .DropDownRow')].some(r => r.textContent.includes('Notes'))");
            await Steps.PickAsync(b, Dialog, "Notes");
        }

        /// <summary>Creates and mounts a "Notes" collection (in the repository picked by its name, if given); ends on its page.</summary>
        static async Task CreateAsync(BrowserPage b, string name, string repository = null)
        {
            // Helpers run in sequence here, and CreateAsync ends on the new collection's page.
            await StartCreateAsync(b);
            await TypeRowAsync(b, "Display Name", name);
            // The repository picker is the form's fourth tbody; with repository null the picker is
            // left as the form shows it.
            if (repository != null)
                await Steps.PickAsync(b, Dialog + " tbody:nth-of-type(4)", repository);
            // The first OK submits the form for validation; it posts the validate action checked
            // in TheRepositoryPickedHoldsTheCollection and shows "Ready to create.".
            await ButtonAsync(b, "OK");
            await Steps.WaitTextAsync(b, Dialog, "Ready to create.");
            // The second OK, on the "Ready to create." step, finishes the creation.
            await ButtonAsync(b, "OK");
            await CollectionPageAsync(b, name);
        }

        static async Task CollectionPageAsync(BrowserPage b, string name)
        {
            // The dialog text must be empty first. Then the path control showing the name is what
            // marks the collection's page.
            await b.Page.WaitForFunctionAsync("() => !document.querySelector('.DialogContainer').innerText.trim()");
            await Steps.WaitTextAsync(b, ".WorkspaceItemControl .ChatPathControl", name);
        }

        /// <summary>Back to the workspace root from the header logo.</summary>
        static async Task HomeAsync(BrowserPage b)
        {
            // Clicking the header's container returns to the root; the "New collection" action
            // reappearing confirms it.
            await b.Page.ClickAsync(".ApplicationHeader .HorizontalContainer");
            await Steps.WaitTextAsync(b, ".WorkspaceItemControl .ActionCommandButton", "New collection");
        }

        /// <summary>Unmounts the collection whose page is shown; returns its URI as the confirmation showed it.</summary>
        static async Task<string> UnMountAsync(BrowserPage b)
        {
            await ActionAsync(b, "Unmount");
            await Steps.WaitTextAsync(b, Dialog, "Unmount this collection?");
            // The URI part of the confirmation may show after the question, so wait for
            // "/collections/" before reading the text.
            await Steps.WaitTextAsync(b, Dialog, "/collections/");
            var uri = Regex.Match(await b.TextAsync(Dialog), @"http\S+/collections/\w+").Value;
            await ButtonAsync(b, "OK");
            // UnMountAsync does not navigate, so the caller stays on the unmounted collection's
            // page.
            await b.Page.WaitForFunctionAsync("() => !document.querySelector('.DialogContainer').innerText.trim()");
            return uri;
        }

        [Fact]
        public async Task CreatesACollectionThatTheWorkspaceLists()
        {
            var b = await Steps.SignedInAsync(_shell);
            var name = Steps.Unique("notes");

            // Create, then return home, so the listing is read from the root.
            await CreateAsync(b, name);
            await HomeAsync(b);

            await Steps.WaitTextAsync(b, ".WorkspaceItemControl .ChatListingTable", name);
            // At least one post must carry the collection-templates action, which the create form
            // sends for its template list.
            Assert.Contains(b.Posts, p => p.Contains("\"Action\":\"collection-templates\""));
        }

        [Fact]
        public async Task ACollectionWithoutDisplayNameIsRefusedAndTheFormComesBack()
        {
            var b = await Steps.SignedInAsync(_shell);
            await StartCreateAsync(b);

            // OK with Display Name still empty.
            await ButtonAsync(b, "OK");
            await Steps.WaitTextAsync(b, Dialog, "E5111-04: a collection needs a display name.");
            // Cancel on the refusal brings the form back instead of closing the dialog, so the
            // name can still be typed and OK retried.
            await ButtonAsync(b, "Cancel");
            await TypeRowAsync(b, "Display Name", Steps.Unique("named"));
            await ButtonAsync(b, "OK");

            await Steps.WaitTextAsync(b, Dialog, "Ready to create.");
        }

        [Fact]
        public async Task TheRepositoryPickedHoldsTheCollection()
        {
            var b = await Steps.SignedInAsync(_shell);
            var repository = Steps.Unique("repo");
            var second = "http://127.0.0.1/@/" + repository;
            await ConnectAsync(b, second);
            await StartCreateAsync(b);
            await TypeRowAsync(b, "Display Name", Steps.Unique("held"));

            await Steps.PickAsync(b, Dialog + " tbody:nth-of-type(4)", "127.0.0.1/@/" + repository);
            await ButtonAsync(b, "OK");

            await Steps.WaitTextAsync(b, Dialog, "Ready to create.");
            // One post must hold both the validate action and this exact RepositoryLocation.
            Assert.Contains(b.Posts, p => p.Contains("\"Action\":\"validate\"") && p.Contains("\"RepositoryLocation\":\"" + second + "\""));
        }

        [Fact]
        public async Task ASecondCollectionCannotTakeAPathInUse()
        {
            var b = await Steps.SignedInAsync(_shell);
            var name = Steps.Unique("twice");
            await CreateAsync(b, name);
            await HomeAsync(b);

            await StartCreateAsync(b);
            // Reuses the mounted collection's name. A name "twice1" maps to mount path "/twice1",
            // which is taken, so validation names that path in the refusal.
            await TypeRowAsync(b, "Display Name", name);
            await ButtonAsync(b, "OK");

            await Steps.WaitTextAsync(b, Dialog, "E5111-06: \"/" + name + "\" cannot be the mount path");
        }

        /// <summary>From the workspace: the URI typed into the open flow's form and sent.</summary>
        static async Task OpenByUrlAsync(BrowserPage b, string uri)
        {
            await ActionAsync(b, "New collection");
            await Steps.ClickAsync(b, Dialog + " .ActionLink", "Open a Collection by URL");
            // Typing goes to whatever holds focus, so wait until an input inside the dialog has
            // it; no selector for the input is needed.
            await b.Page.WaitForFunctionAsync("() => document.activeElement.matches('.DialogContainer input')");
            await b.Page.Keyboard.TypeAsync(uri);
            await b.Page.Keyboard.PressAsync("Tab");
            await ButtonAsync(b, "OK");
        }

        [Fact]
        public async Task OpensAnUnmountedCollectionByItsUrlAgain()
        {
            var b = await Steps.SignedInAsync(_shell);
            var name = Steps.Unique("again");
            await CreateAsync(b, name);
            // The URI read from the unmount confirmation is the one opened again.
            var uri = await UnMountAsync(b);
            await HomeAsync(b);

            await OpenByUrlAsync(b, uri);
            // Before the final OK, the open dialog shows the collection's mount path, "/" plus its
            // name.
            await Steps.WaitTextAsync(b, Dialog, "/" + name);
            await ButtonAsync(b, "OK");

            await CollectionPageAsync(b, name);
        }

        [Fact]
        public async Task AnUnknownUrlIsRefused()
        {
            var b = await Steps.SignedInAsync(_shell);

            // A location no repository knows; the refusal quotes it back exactly.
            await OpenByUrlAsync(b, "http://127.0.0.1/@/nowhere");

            await Steps.WaitTextAsync(b, Dialog, "E5111-01: collection \"http://127.0.0.1/@/nowhere\" is not known.");
        }

        [Fact]
        public async Task KeepsTheSettingsEdited()
        {
            var b = await Steps.SignedInAsync(_shell);
            var name = Steps.Unique("edit");
            var repository = Steps.Unique("repo");
            // The repository is connected first so CreateAsync can pick it by name.
            await ConnectAsync(b, "http://127.0.0.1/@/" + repository);
            await CreateAsync(b, name, repository);

            await ActionAsync(b, "Settings");
            // Settings reuses the form; waiting until an input holds the current name keeps
            // TypeRowAsync from editing a form not yet filled.
            await b.Page.WaitForFunctionAsync("n => [...document.querySelectorAll('.DialogContainer input')].some(i => i.value === n)", new WaitForFunctionOptions { Timeout = 30000 }, name);
            await TypeRowAsync(b, "Display Name", name + " renamed");
            await TypeRowAsync(b, "Keywords", "alpha beta");
            await ButtonAsync(b, "OK");
            // Saving settings goes through the same validate and confirm steps as creating.
            await Steps.WaitTextAsync(b, Dialog, "Ready to create.");
            await ButtonAsync(b, "OK");
            await CollectionPageAsync(b, name);
            await Steps.ClickAsync(b, ".TabItemControl", "Collection");
            await Steps.WaitTextAsync(b, ".DetailControl", name + " renamed");
            // The detail text has a tab-separated Container row holding the repository's full
            // location.
            Assert.Contains("Container\thttp://127.0.0.1/@/" + repository, await b.TextAsync(".DetailControl"));
            await ActionAsync(b, "Settings");

            // On reopening, the kept keywords showing proves the edit was saved and the form is
            // filled before ValueAsync reads Display Name.
            await b.Page.WaitForFunctionAsync("() => [...document.querySelectorAll('.DialogContainer input')].some(i => i.value === 'alpha beta')", new WaitForFunctionOptions { Timeout = 30000 });
            Assert.Equal(name + " renamed", await ValueAsync(b, "Display Name"));
        }

        [Fact]
        public async Task AClearedDisplayNameIsRefused()
        {
            var b = await Steps.SignedInAsync(_shell);
            var name = Steps.Unique("clear");
            await CreateAsync(b, name);
            await ActionAsync(b, "Settings");
            await b.Page.WaitForFunctionAsync("n => [...document.querySelectorAll('.DialogContainer input')].some(i => i.value === n)", new WaitForFunctionOptions { Timeout = 30000 }, name);

            // An empty string clears the field through the select and Backspace in TypeRowAsync.
            await TypeRowAsync(b, "Display Name", "");
            await ButtonAsync(b, "OK");

            await Steps.WaitTextAsync(b, Dialog, "E5111-04: a collection needs a display name.");
        }

        [Fact]
        public async Task UnmountsACollectionSoTheWorkspaceNoLongerListsIt()
        {
            var b = await Steps.SignedInAsync(_shell);
            var name = Steps.Unique("gone");
            var kept = Steps.Unique("kept");
            // A second collection stays mounted, so the listing check shows that unmounting
            // removed only the one collection.
            await CreateAsync(b, kept);
            await HomeAsync(b);
            await CreateAsync(b, name);

            // UnMountAsync returns an empty string if its regex missed; the StartsWith check
            // catches that.
            Assert.StartsWith("http", await UnMountAsync(b));
            await HomeAsync(b);

            await Steps.WaitTextAsync(b, ".WorkspaceItemControl .ChatListingTable", kept);
            // The name must be absent from the whole workspace item text, not only from the table.
            Assert.DoesNotContain(name, await b.TextAsync(".WorkspaceItemControl"));
        }

        [Fact]
        public async Task ACollectionUnmountedAlreadyIsNotUnmountedTwice()
        {
            var b = await Steps.SignedInAsync(_shell);
            var name = Steps.Unique("twice");
            await CreateAsync(b, name);
            await UnMountAsync(b);

            // Unmount again from the page still shown after the first unmount.
            await ActionAsync(b, "Unmount");

            await Steps.WaitTextAsync(b, Dialog, "E5111-02: no collection is mounted at \"/" + name + "\"");
        }

        /// <summary>Connects the repository from the workspace's action; ends with the dialog closed.</summary>
        static async Task ConnectAsync(BrowserPage b, string uri)
        {
            await ActionAsync(b, "Connect repository");
            // The input must be shown before typing into it by selector.
            await b.ShownAsync(Dialog + " input");
            await b.Page.TypeAsync(Dialog + " input", uri);
            await b.Page.Keyboard.PressAsync("Tab");
            await ButtonAsync(b, "OK");
            // The first OK submits the location; "Done." reports success, and the second OK closes
            // the dialog.
            await Steps.WaitTextAsync(b, Dialog, "Done.");
            await ButtonAsync(b, "OK");
            await b.Page.WaitForFunctionAsync("() => !document.querySelector('.DialogContainer').innerText.trim()");
        }

        [Fact]
        public async Task ConnectsARepositoryAfterAMistypedLocation()
        {
            var b = await Steps.SignedInAsync(_shell);
            await ActionAsync(b, "Connect repository");
            await b.ShownAsync(Dialog + " input");
            // Text that is not an absolute URI triggers the location refusal.
            await b.Page.TypeAsync(Dialog + " input", "not a uri");
            await b.Page.Keyboard.PressAsync("Tab");
            await ButtonAsync(b, "OK");
            await Steps.WaitTextAsync(b, Dialog, "E5102-01: repository location \"not a uri\" is not an absolute URI.");
            // OK on the refusal keeps the form open, so the location row can be corrected in
            // place.
            await ButtonAsync(b, "OK");

            var name = Steps.Unique("repo");
            // TypeRowAsync clears the mistyped text before typing the new location.
            await TypeRowAsync(b, "Repository Name or URI", "http://127.0.0.1/@/" + name);
            await ButtonAsync(b, "OK");

            await Steps.WaitTextAsync(b, Dialog, "Done.");
            await Steps.WaitTextAsync(b, Dialog, "127.0.0.1/@/" + name);
        }

        [Fact]
        public async Task ListsTheRepositoriesConnected()
        {
            var b = await Steps.SignedInAsync(_shell);
            var name = Steps.Unique("repo");
            await ConnectAsync(b, "http://127.0.0.1/@/" + name);

            await ActionAsync(b, "Repositories");

            // Besides the one just connected, the listing holds a "local repository of" row.
            await Steps.WaitTextAsync(b, ".ListingTable tr", "local repository of");
            await Steps.WaitTextAsync(b, ".ListingTable tr", "127.0.0.1/@/" + name);
            // Reads the status cell of the row whose text contains the name; if no row matches,
            // the script throws and the fact fails.
            Assert.Equal("Connected", await b.Page.EvaluateFunctionAsync<string>("n => [...document.querySelectorAll('.ListingTable tr')].find(r => r.innerText.includes(n)).querySelector('.ConnectionStatusControl').innerText.trim()", name));
        }
    }
}
