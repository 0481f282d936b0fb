using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PuppeteerSharp;
using Xunit;
using static CatChat.Tests.Steps;

namespace CatChat.Tests
{
    /// <summary>
    /// The workspace listing, going back, the viewers, editing, properties,
    /// delete, search, link previews and uploads by dropping files on the page.
    /// </summary>
    [Collection("shell")]
    public class WorkspaceTests
    {
        readonly ShellFixture _shell;

        public WorkspaceTests(ShellFixture shell) { _shell = shell; }

        /// <summary>A 40 x 30 PNG image.</summary>
        const string Png = "iVBORw0KGgoAAAANSUhEUgAAACgAAAAeCAIAAADRv8uKAAAAKklEQVR4nO3NMQ0AAAgDsAmb/yALGXA06d9MeyJisVgsFovFYrFYLP4bL9HP3Ew1mJ9PAAAAAElFTkSuQmCC";

        static object Text(string name, string type, string text) => new { name, type, text, b64 = (string)null };

        /// <summary>Drops the files on the middle of the workspace item, as a user drops them from the desktop.</summary>
        static Task DropAsync(BrowserPage b, params object[] files) => b.Page.EvaluateFunctionAsync(@"files => {
            const dt = new DataTransfer();
            for (const f of files) dt.items.add(new File([f.b64 ? Uint8Array.from(atob(f.b64), c => c.charCodeAt(0)) : f.text], f.name, { type: f.type }));
            const r = document.querySelector('.WorkspaceItemControl').getBoundingClientRect(), x = r.x + r.width / 2, y = r.y + r.height / 2;
            const e = document.elementFromPoint(x, y);
            for (const t of ['dragover', 'drop']) e.dispatchEvent(new DragEvent(t, { bubbles: true, cancelable: true, dataTransfer: dt, clientX: x, clientY: y }));
        }", new object[] { files });

        /// <summary>Waits for the XML viewer's CodeMirror editor to show line numbers and the text.</summary>
        static Task CodeMirrorShowsAsync(BrowserPage b, string text) => b.Page.WaitForFunctionAsync("t => document.querySelector('.WorkspaceItemContentContainer .CodeMirror .CodeMirror-linenumber') && [...document.querySelectorAll('.WorkspaceItemContentContainer .CodeMirror-line')].map(l => l.textContent).join('\\n') === t", text);

        static Task ListedAsync(BrowserPage b, string label) => WaitTextAsync(b, ".ChatListingTable .ChatLinkControl", label);

        static async Task OpenAsync(BrowserPage b, string label)
        {
            await ListedAsync(b, label);
            await ClickAsync(b, ".ChatListingTable .ChatLinkControl .ActionLink", label);
            await b.Page.WaitForFunctionAsync("() => document.querySelectorAll('.ChatPathControl .ChatPathSegmentControl').length > 1");
        }

        /// <summary>Clicks the element matching selector whose whole text is text.</summary>
        static async Task ClickExactAsync(BrowserPage b, string selector, string text)
        {
            var e = await b.Page.WaitForFunctionAsync(
                "(s, t) => [...document.querySelectorAll(s)].find(e => e.offsetParent !== null && e.innerText.trim() === t)",
                new WaitForFunctionOptions { Timeout = 30000 }, selector, text);
            await ((IElementHandle)e).ClickAsync();
        }

        /// <summary>Opens the actions menu of the listing row showing label and picks the action.</summary>
        static async Task RowActionAsync(BrowserPage b, string label, string action)
        {
            await ListedAsync(b, label);
            await b.Page.EvaluateFunctionAsync("t => [...document.querySelectorAll('.ChatListingTable tr')].find(r => r.innerText.includes(t)).querySelector('.ActionCommandButton').click()", label);
            await ClickAsync(b, ".ContextMenuContainer .MenuItem", action);
        }

        static async Task<BrowserPage> WorkspaceAsync(ShellFixture shell)
        {
            var b = await SignedInAsync(shell);
            await b.ShownAsync(".WorkspaceItemControl .ListingControl .PaginationHeaderControl");
            return b;
        }

        static Task OkAsync(BrowserPage b) => ClickAsync(b, ".DialogControl4481 .ButtonBar .ActionButtonEnabled", "OK");

        // Once with an empty drop, which sends nothing: the files dropped are uploaded into the
        // folder shown and the listing shows them.
        [Fact]
        public async Task UploadFilesByDroppingThem()
        {
            var b = await WorkspaceAsync(_shell);
            var uploads = new List<string>();
            b.Page.Request += (o, e) => { if (e.Request.Headers.TryGetValue("content-type", out var t) && t.StartsWith("multipart/form-data")) lock (uploads) uploads.Add(e.Request.Url); };
            var a = Unique("a") + ".txt";
            var c = Unique("c") + ".txt";

            await DropAsync(b);
            await Task.Delay(1000);
            Assert.Empty(uploads);

            await DropAsync(b, Text(a, "text/plain", "first"), Text(c, "text/plain", "second"));
            await ListedAsync(b, a);
            await ListedAsync(b, c);
            Assert.Equal(new[] { _shell.Url }, uploads);
        }

        // The folder listing pages by ten, newest first; an item link opens the item with its
        // breadcrumb, whose first segment leads back to the listing.
        [Fact]
        public async Task BrowseTheWorkspace()
        {
            var b = await WorkspaceAsync(_shell);
            var p = Unique("p");
            await DropAsync(b, Enumerable.Range(1, 12).Select(i => Text($"{p}-{i:00}.txt", "text/plain", "file " + i)).ToArray());
            await ListedAsync(b, $"{p}-12.txt");
            Assert.Contains($"{p}-03.txt", await b.TextAsync(".ChatListingTable"));
            Assert.DoesNotContain($"{p}-02.txt", await b.TextAsync(".ChatListingTable"));
            Assert.Contains("Rows 1 to 10 of", await b.TextAsync(".PaginationSuffix"));

            await ClickExactAsync(b, ".PaginationItem", "2");
            await ListedAsync(b, $"{p}-01.txt");
            Assert.DoesNotContain($"{p}-12.txt", await b.TextAsync(".ChatListingTable"));

            await OpenAsync(b, $"{p}-01.txt");
            await WaitTextAsync(b, ".ChatContentBody", "file 1");
            await ClickExactAsync(b, ".ChatPathSegmentControl", "workspace");
            await ListedAsync(b, $"{p}-12.txt");
            Assert.DoesNotContain($"{p}-01.txt", await b.TextAsync(".ChatPathControl"));
        }

        // Back replays the navigation before, Forward the one after.
        [Fact]
        public async Task GoBack()
        {
            var b = await WorkspaceAsync(_shell);
            var n = Unique("n") + ".txt";
            await DropAsync(b, Text(n, "text/plain", "back and forth"));
            await OpenAsync(b, n);

            await b.Page.GoBackAsync();
            await ListedAsync(b, n);
            Assert.DoesNotContain(n, await b.TextAsync(".ChatPathControl"));

            await b.Page.GoForwardAsync();
            await WaitTextAsync(b, ".ChatPathControl", n);
            await WaitTextAsync(b, ".WorkspaceItemContentContainer", "back and forth");
            Assert.Empty(b.Errors);
        }

        // Each kind of file opens in the viewers the server names for it: image, PDF, XML,
        // static HTML with its relative image, and the file and publication properties.
        [Fact]
        public async Task ViewItemsWithTheirViewers()
        {
            var b = await WorkspaceAsync(_shell);
            var u = Unique("v");
            await DropAsync(b, new { name = u + ".png", type = "image/png", text = (string)null, b64 = Png },
                Text(u + ".pdf", "application/pdf", "%PDF-1.1\ntrailer << >>\n%%EOF"),
                Text(u + ".xml", "text/xml", "<cats><cat name='Tom'/></cats>"),
                Text(u + "-2.xml", "text/xml", "<dogs>\n<dog name='Rex'/>\n</dogs>"),
                Text(u + ".txt", "text/plain", "plain <words>"),
                Text(u + ".html", "text/html", "<title>Title " + u + "</title><meta name='description' content='About " + u + "'><p>Body text</p><img src='" + u + ".png'>"));

            await OpenAsync(b, u + ".png");
            await b.Page.WaitForFunctionAsync("() => document.querySelector('.ImageViewerControl img')?.naturalWidth === 40");
            await ClickExactAsync(b, ".TabItemControl", "File");
            await WaitTextAsync(b, ".DetailControl", "99 bytes");

            await b.Page.GoBackAsync();
            await OpenAsync(b, u + ".pdf");
            await b.Page.WaitForSelectorAsync($"iframe[src='/{u}.pdf']");

            await b.Page.GoBackAsync();
            await OpenAsync(b, u + ".xml");
            await CodeMirrorShowsAsync(b, "<cats><cat name='Tom'/></cats>");
            await b.Page.GoBackAsync();
            await OpenAsync(b, u + "-2.xml");
            await CodeMirrorShowsAsync(b, "<dogs>\n<dog name='Rex'/>\n</dogs>");

            await b.Page.GoBackAsync();
            await OpenAsync(b, u + ".txt");
            await WaitTextAsync(b, ".ChatContentBody", "plain <words>");

            await b.Page.GoBackAsync();
            await OpenAsync(b, "Title " + u);
            await WaitTextAsync(b, ".ChatContentBody", "Body text");
            await b.Page.WaitForFunctionAsync("() => document.querySelector('.ChatContentBody img')?.naturalWidth === 40");
            await ClickExactAsync(b, ".TabItemControl", "Publication");
            await WaitTextAsync(b, ".DetailControl", "About " + u);
            Assert.Contains("Title " + u, await b.TextAsync(".DetailControl"));
        }

        // A mounted collection opens as its listing, where files dropped go (a document there
        // shows its relative image), and its properties.
        [Fact]
        public async Task ViewACollection()
        {
            var b = await WorkspaceAsync(_shell);
            var name = Unique("col");
            await ClickAsync(b, ".WorkspaceItemControl .ActionCommandButton", "New collection");
            await ClickAsync(b, ".DialogContainer .ActionLink", "Create a New Collection");
            await b.Page.WaitForFunctionAsync("() => [...document.querySelectorAll('.DialogContainer .DropDownRow')].some(r => r.textContent.includes('Notes'))");
            await PickAsync(b, ".DialogContainer", "Notes");
            var input = (IElementHandle)await b.Page.WaitForFunctionAsync("() => [...document.querySelectorAll('.DialogContainer tr')].find(r => r.cells[0]?.innerText.trim().endsWith('Display Name'))?.querySelector('input')");
            await input.TypeAsync(name);
            await b.Page.Keyboard.PressAsync("Tab");
            await ClickAsync(b, ".DialogContainer .ButtonBar .ActionCommandButton", "OK");
            await WaitTextAsync(b, ".DialogContainer", "Ready to create.");
            await ClickAsync(b, ".DialogContainer .ButtonBar .ActionCommandButton", "OK");
            await WaitTextAsync(b, ".ChatPathControl", name);

            await b.ShownAsync(".WorkspaceItemControl .ListingControl .PaginationHeaderControl");
            await DropAsync(b, Text("inside.txt", "text/plain", "in " + name), new { name = "inside.png", type = "image/png", text = (string)null, b64 = Png },
                Text("inside.html", "text/html", "<img src='inside.png'>"));
            await ListedAsync(b, "inside.txt");
            await OpenAsync(b, "inside.html");
            await b.Page.WaitForFunctionAsync("() => document.querySelector('.ChatContentBody img')?.naturalWidth === 40");
            await b.Page.GoBackAsync();
            await ClickExactAsync(b, ".TabItemControl", "Collection");
            await WaitTextAsync(b, ".DetailControl", "/" + name);
            Assert.Contains("/collections/", await b.TextAsync(".DetailControl"));
        }

        // The text editor saves an edit; the document read again shows it, in the editor and
        // in its content view.
        [Fact]
        public async Task EditAndSaveADocument()
        {
            var b = await WorkspaceAsync(_shell);
            var d = Unique("d");
            await DropAsync(b, Text(d + ".html", "text/html", "<title>" + d + "</title><p>Cats are great.</p>"));
            await OpenAsync(b, d);
            await ClickExactAsync(b, ".TabItemControl", "Text");
            await b.ShownAsync(".TextEditorControl .HtmlEditControl");
            Assert.NotNull(await b.Page.QuerySelectorAsync(".TextEditorControl .ActionButtonDisabled"));

            await b.Page.ClickAsync(".TextEditorControl .HtmlEditControl p");
            await b.Page.Keyboard.PressAsync("End");
            await b.Page.Keyboard.TypeAsync(" Dogs too.");
            // The editor hands its text to the model 100 ms after a key; as a person pauses before Save, the test
            // waits for a longer timer set after the last key, which runs after the editor's, before it clicks Save.
            await b.Page.EvaluateExpressionAsync("new Promise(r => setTimeout(r, 200))");
            await ClickAsync(b, ".TextEditorControl .ActionButtonEnabled", "Save");

            await b.Page.WaitForFunctionAsync("() => document.querySelector('.TextEditorControl .ActionButtonDisabled') && document.querySelector('.TextEditorControl .HtmlEditControl').innerText.includes('Dogs too.')");
            Assert.Contains(b.Posts, p => p.Contains("ChatWriteCommand") && p.Contains("Dogs too.") && !p.Contains("\"Action\""));
            await ClickExactAsync(b, ".TabItemControl", "Text");
            await ClickExactAsync(b, ".TabItemControl", "Content");
            await WaitTextAsync(b, ".ChatContentBody", "Cats are great. Dogs too.");
        }

        // A row's Properties action shows the item's properties, its name among them, in a dialog.
        [Fact]
        public async Task ShowItemProperties()
        {
            var b = await WorkspaceAsync(_shell);
            var f = Unique("f");
            await DropAsync(b, Text(f + ".html", "text/html", "<title>Props " + f + "</title>"));

            await RowActionAsync(b, "Props " + f, "Properties");

            await WaitTextAsync(b, ".DialogControl4481 .DetailControl", "Props " + f);
            Assert.Contains(f.Length + 21 + " bytes", await b.TextAsync(".DialogControl4481 .DetailControl"));
            Assert.Equal("Props " + f, await b.Page.EvaluateExpressionAsync<string>(
                "[...document.querySelectorAll('.DialogControl4481 tr')].find(r => r.querySelector('.PropertyLabel')?.innerText === 'Name').cells[1].innerText"));
        }

        // A row's Delete action asks first, then deletes; the listing no longer shows the item.
        [Fact]
        public async Task DeleteAnItem()
        {
            var b = await WorkspaceAsync(_shell);
            var g = Unique("g") + ".txt";
            var h = Unique("h") + ".txt";
            await DropAsync(b, Text(g, "text/plain", "gone soon"), Text(h, "text/plain", "stays"));

            await RowActionAsync(b, g, "Delete");
            await WaitTextAsync(b, ".DialogControl4481", "Do you really want to delete this item?");
            await OkAsync(b);

            await b.Page.WaitForFunctionAsync("t => document.querySelector('.ChatListingTable')?.innerText.includes(t) === false", g);
            await ListedAsync(b, h);
            Assert.Contains(b.Posts, p => p.Contains("\"Action\":\"delete\"") && p.Contains(g));
        }

        // The page of an item deleted while it is shown reads it again and shows that it is gone.
        [Fact]
        public async Task DeletingTheItemShownShowsItIsGone()
        {
            var b = await WorkspaceAsync(_shell);
            var k = Unique("k") + ".txt";
            await DropAsync(b, Text(k, "text/plain", "short-lived"));
            await OpenAsync(b, k);

            await ClickAsync(b, ".WorkspaceItemControl .ActionButtonContainer .ActionCommandButton", "Delete");
            await OkAsync(b);

            await WaitTextAsync(b, ".WorkspaceItemControl", $"E5106-02: item \"/{k}\" was not found.");
        }

        // Once with no text, which sends nothing: the search lists the items whose name or text
        // holds the words, and a hit opens its item.
        [Fact]
        public async Task Search()
        {
            var b = await WorkspaceAsync(_shell);
            var w = Unique("w");
            await DropAsync(b, Text("cats-" + w + ".html", "text/html", "<title>Cats " + w + "</title><p>Whiskers " + w + "</p>"),
                Text("dogs-" + w + ".txt", "text/plain", "Dogs have whiskers " + w.ToUpperInvariant()),
                Text("birds-" + w + ".txt", "text/plain", "Feathers"));
            await ListedAsync(b, "birds-" + w);

            await ClickExactAsync(b, ".SearchArgumentControl .ActionCommandButton", "Q");
            await Task.Delay(1000);
            Assert.DoesNotContain(b.Posts, p => p.Contains("SearchCommand"));

            await b.Page.TypeAsync(".SearchArgumentControl input", "whiskers " + w);
            await ClickExactAsync(b, ".SearchArgumentControl .ActionCommandButton", "Q");
            await WaitTextAsync(b, ".SearchResultControl", "found 2 records while searching for whiskers " + w);
            Assert.Contains("dogs-" + w + ".txt", await b.TextAsync(".SearchResultControl"));
            Assert.DoesNotContain("birds-", await b.TextAsync(".SearchResultControl"));

            await ClickExactAsync(b, ".SearchResultContainer header", "Cats " + w);
            await WaitTextAsync(b, ".ChatContentBody", "Whiskers " + w);
        }

        // Links in a document show a preview of the page they lead to, with its image from the
        // image cache; a link to a page that is not there shows the refusal.
        [Fact]
        public async Task SeeLinkPreviews()
        {
            var b = await WorkspaceAsync(_shell);
            var l = Unique("l");
            await DropAsync(b, new { name = l + ".png", type = "image/png", text = (string)null, b64 = Png },
                Text(l + "-tom.html", "text/html", $"<title>Tom {l}</title><meta name='description' content='A grey cat'><img src='{l}.png'>"),
                Text(l + "-links.html", "text/html", $"<title>Links {l}</title><p>See <a href='{_shell.Url}{l}-tom.html'>Tom</a> and <a href='{_shell.Url}{l}-none.html'>none</a>.</p>"));

            await OpenAsync(b, "Links " + l);

            await WaitTextAsync(b, ".ChatContentBody .UriInfoControl", "Tom " + l);
            Assert.Contains("A grey cat", await b.TextAsync(".ChatContentBody .UriInfoControl"));
            await b.Page.WaitForFunctionAsync("() => document.querySelector('.ChatContentBody img.UriInfoImage')?.naturalWidth === 40");
            Assert.StartsWith("/__imagecache?uri=", await b.Page.EvaluateExpressionAsync<string>("document.querySelector('.ChatContentBody img.UriInfoImage').getAttribute('src')"));
            await WaitTextAsync(b, ".ChatContentBody", $"E5106-02: item \"/{l}-none.html\" was not found.");
        }
    }
}
