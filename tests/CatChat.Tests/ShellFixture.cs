/*
 * Starts the server stub as a dotnet process on a free loopback port, waits until it answers, and
 * launches one headless browser shared by all tests of the "shell" collection. OpenAsync gives
 * each page a new browser context, keeping at most six in its queue by closing the oldest one.
 * Each page is wrapped in BrowserPage, which records console errors, page exceptions and request
 * bodies. All output the server writes is gathered into ServerLog.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using PuppeteerSharp;
using Xunit;

namespace CatChat.Tests
{
    /// <summary>
    /// The server stand-in on a free 127.0.0.1 port serving the published browser app, and Debian's Chromium.
    /// Each page opens in its own browser context, so it has its own session cookie.
    /// </summary>
    public sealed class ShellFixture : IAsyncLifetime
    {
        Process _shell;
        IBrowser _browser;
        /// <summary>
        /// Contexts in the order they were opened, so the oldest is the first one closed.
        /// </summary>
        readonly System.Collections.Generic.Queue<IBrowserContext> _contexts = new System.Collections.Generic.Queue<IBrowserContext>();

        public string Url { get; private set; }

        public static string Root
        {
            get
            {
                // Walks up from the test binaries' folder until one holds CatChat.sln.
                var d = AppContext.BaseDirectory;
                while (!File.Exists(Path.Combine(d, "CatChat.sln"))) d = Path.GetDirectoryName(d);
                return d;
            }
        }

        public async Task InitializeAsync()
        {
            // Port 0 lets the system choose a free port, which is then freed for the server to
            // bind.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            Url = $"http://127.0.0.1:{((IPEndPoint)l.LocalEndpoint).Port}/";
            l.Stop();
            var shell = Path.Combine(Root, "stubs/Shell/bin/Debug/net10.0/DORLERIA.Shell.dll");
            _shell = Process.Start(new ProcessStartInfo("dotnet", $"\"{shell}\" --urls {Url}")
                { RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Root });
            _shell.OutputDataReceived += (o, e) => Log(e.Data);
            _shell.ErrorDataReceived += (o, e) => Log(e.Data);
            _shell.BeginOutputReadLine();
            _shell.BeginErrorReadLine();
            // Polls the root URL up to 101 times, 200 ms apart (about 20 s); the filter stops
            // catching at the last attempt, so that failure escapes and InitializeAsync fails.
            using (var http = new HttpClient())
                for (var i = 0; ; i++)
                    try { (await http.GetAsync(Url)).EnsureSuccessStatusCode(); break; }
                    catch when (i < 100) { await Task.Delay(200); }
            _browser = await Puppeteer.LaunchAsync(new LaunchOptions
            {
                ExecutablePath = "/usr/bin/chromium",
                Headless = true,
                Args = new[] { "--no-sandbox", "--disable-gpu", "--disable-background-networking", "--disable-component-update", "--disable-sync", "--no-first-run" }
            });
        }

        /// <summary>
        /// A snapshot of everything the server has written so far, taken under the same lock that
        /// Log appends under.
        /// </summary>
        public string ServerLog { get { lock (_lines) return _lines.ToString(); } }
        readonly System.Text.StringBuilder _lines = new System.Text.StringBuilder();
        /// <summary>
        /// Null marks the end of a stream and is dropped.
        /// </summary>
        void Log(string line) { if (line != null) lock (_lines) _lines.AppendLine(line); }

        /// <summary>A new browser (own cookies) on the start page; console errors and page exceptions are collected.</summary>
        public async Task<BrowserPage> OpenAsync(string path = "")
        {
            // Pages of earlier tests are closed, so that they do not keep running beside the next tests.
            if (_contexts.Count >= 6)
                try { await _contexts.Dequeue().CloseAsync(); } catch (PuppeteerException) { }
            // A separate context gives the page its own cookies, so each page gets its own
            // session.
            var context = await _browser.CreateBrowserContextAsync();
            _contexts.Enqueue(context);
            var page = await context.NewPageAsync();
            var bp = new BrowserPage(page);
            // The viewport is set before navigating, so the first layout is at 1280 by 900.
            await page.SetViewportAsync(new ViewPortOptions { Width = 1280, Height = 900 });
            await page.GoToAsync(Url + path);
            return bp;
        }

        public async Task DisposeAsync()
        {
            if (_browser != null) await _browser.CloseAsync();
            if (_shell != null && !_shell.HasExited) { _shell.Kill(true); _shell.WaitForExit(); }
        }
    }

    /// <summary>
    /// Wraps a page and records, from construction onward, console errors, uncaught page exceptions
    /// and the body of every request that has post data; each list is locked because these events
    /// arrive on other threads.
    /// </summary>
    public sealed class BrowserPage
    {
        public IPage Page { get; }
        public System.Collections.Generic.List<string> Errors { get; } = new System.Collections.Generic.List<string>();
        /// <summary>The bodies of the commands the page posted.</summary>
        public System.Collections.Generic.List<string> Posts { get; } = new System.Collections.Generic.List<string>();

        public BrowserPage(IPage page)
        {
            Page = page;
            // Only Error-type console messages are counted; warnings and logs are not.
            page.Console += (o, e) => { if (e.Message.Type == ConsoleType.Error) lock (Errors) Errors.Add(e.Message.Text); };
            page.PageError += (o, e) => { lock (Errors) Errors.Add(e.Message); };
            // A body is kept only when PostData is a string, so requests without one add nothing.
            page.Request += (o, e) => { if (e.Request.PostData is string d) lock (Posts) Posts.Add(d); };
        }

        /// <summary>Waits for an element to be shown and returns it.</summary>
        public Task<IElementHandle> ShownAsync(string selector, int timeout = 30000) =>
            Page.WaitForSelectorAsync(selector, new WaitForSelectorOptions { Visible = true, Timeout = timeout });

        /// <summary>
        /// Returns the first match's innerText without waiting, or null when nothing matches.
        /// </summary>
        public Task<string> TextAsync(string selector) =>
            Page.EvaluateFunctionAsync<string>("s => { const e = document.querySelector(s); return e ? e.innerText : null; }", selector);
    }

    /// <summary>
    /// Binds the "shell" collection to one shared ShellFixture.
    /// </summary>
    [CollectionDefinition("shell")]
    public class ShellCollection : ICollectionFixture<ShellFixture> { }
}
