/*
 * Starts the example host as a separate dotnet process for each test. Through the host's output
 * lines and stdin commands, the tests check that it starts a local HTTPS shell, handles the back
 * and link commands, reports a shell that fails, posts its log as JSON and serves the embedded
 * certificate. Example owns the process: its constructor routes stdout and stderr into one list of
 * lines, LineAsync polls that list, and disposal kills the process tree. Tests that need the shell
 * read its address from the line the example prints when the page Source is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Threading.Tasks;
using PuppeteerSharp;
using Xunit;

namespace CatChat.Tests
{
    /// <summary>
    /// The QUAREVO jobs, run through the example that plays Android's part. Its shell's port 11901 is fixed, so
    /// they run one at a time, each with its own example process.
    /// </summary>
    [Collection("quarevo")]
    public class QuarevoTests
    {
        [Fact]
        public async Task StartRunsOnceChromiumShowsTheClient()
        {
            // Waits for the Starting-to-Configuring line, then loads the address in a headless
            // browser told to ignore certificate errors; the client's root control showing must be
            // followed by the Configuring-to-Running line.
            using var x = new Example();
            var url = await x.SourceUrlAsync();
            await x.LineAsync("@SetState Starting -> Configuring");
            await using var browser = await Puppeteer.LaunchAsync(new LaunchOptions
                { ExecutablePath = "/usr/bin/chromium", Headless = true, Args = new[] { "--no-sandbox", "--disable-gpu", "--ignore-certificate-errors" } });
            var page = await browser.NewPageAsync();
            await page.GoToAsync(url);

            await page.WaitForSelectorAsync(".ApplicationControl", new WaitForSelectorOptions { Visible = true, Timeout = 60000 });
            await x.LineAsync("@SetState Configuring -> Running");
        }

        [Fact]
        public async Task BackRunsHistoryBack()
        {
            using var x = new Example();
            x.Send("back");
            // The whole matching line is returned and must contain the script that the web view
            // ran.
            Assert.Contains("window.history.back();", await x.LineAsync("example: web view runs script"));
        }

        [Fact]
        public async Task AQuasadexLinkReachesTheNotificationDispatcher()
        {
            using var x = new Example();
            // The link, query included, must reach the dispatcher unchanged.
            x.Send("link quasadex:contacts/alice?x=1");
            await x.LineAsync("example: NotificationDispatcher raised quasadex:contacts/alice?x=1");
        }

        [Fact]
        public async Task AFailingShellShowsTheErrorPageWithItsSummary()
        {
            // Holding the fixed port before the example starts makes the shell's bind fail, so the
            // state goes to Failed and the error page's source carries the exception's summary.
            using var taken = new TcpListener(IPAddress.Loopback, 11901);
            taken.Start();
            using var x = new Example();

            await x.LineAsync("@SetState Starting -> Failed");
            await x.LineAsync("example: page Source HTML:");
            await x.LineAsync("<pre>IOException: Failed to bind to address https://127.0.0.1:11901");
        }

        [Fact]
        public async Task TheLogIsPostedAsJsonToTheLogServer()
        {
            // Port 0 lets the system pick a free port; the TcpListener is stopped again so that
            // HttpListener can listen on that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)l.LocalEndpoint).Port}/log/";
            l.Stop();
            using var logs = new HttpListener();
            logs.Prefixes.Add(url);
            logs.Start();
            using var x = new Example(url);

            var posts = new List<JsonElement>();
            // Log posts are read until one header contains the Initial-to-Starting transition;
            // each wait is limited to 60 s, after which WaitAsync throws and the test fails.
            while (!posts.Any(p => p.GetProperty("header").GetString().Contains("@SetState Initial -> Starting")))
            {
                var c = await logs.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(60));
                Assert.Equal("POST", c.Request.HttpMethod);
                Assert.StartsWith("application/json", c.Request.ContentType);
                using (var body = new StreamReader(c.Request.InputStream))
                    posts.Add(JsonDocument.Parse(await body.ReadToEndAsync()).RootElement);
                // Each request is answered so the example's post completes.
                c.Response.Close();
            }
            Assert.All(posts, p => Assert.Equal("CatChat", p.GetProperty("application").GetString()));
        }

        [Fact]
        public async Task TheLocalServerServesTheLocalhostCertificateOverHttps()
        {
            using var x = new Example();
            var url = await x.SourceUrlAsync();
            X509Certificate2 served = null;
            // The validation callback records the certificate the server presented and accepts it,
            // since the new certificate is never null.
            using var http = new HttpClient(new HttpClientHandler { ServerCertificateCustomValidationCallback = (m, c, ch, e) => (served = new X509Certificate2(c)) != null });
            (await http.GetAsync(url)).EnsureSuccessStatusCode();

            // The expected certificate comes from the resource embedded in the core assembly in
            // the example's folder.
            var core = Assembly.LoadFrom(Path.Combine(Example.Folder, "quasadex.maui.core.dll"));
            using var pfx = new MemoryStream();
            core.GetManifestResourceStream("localhost_4475.pfx").CopyTo(pfx);
            var expected = X509CertificateLoader.LoadPkcs12(pfx.ToArray(), "<certificate-password>");
            Assert.StartsWith("https://127.0.0.1:11901/", url);
            // The same thumbprint means the shell served exactly the embedded certificate.
            Assert.Equal(expected.Thumbprint, served.Thumbprint);
        }
    }

    /// <summary>The example process with its output lines; stdin takes back, link &lt;URI&gt;, quit. Disposing it ends it.</summary>
    sealed class Example : IDisposable
    {
        /// <summary>
        /// Build output folder of the example, under the solution root.
        /// </summary>
        public static string Folder => Path.Combine(ShellFixture.Root, "stubs/Android/Example/bin/Debug/net10.0");

        readonly Process _process;
        readonly List<string> _lines = new List<string>();

        public Example(string logServer = null)
        {
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(Folder, "QUAREVO.Example.dll")}\"")
                { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = ShellFixture.Root };
            // The variable is removed from the inherited environment first, so only a test that
            // passes a log server makes the example post its log.
            start.Environment.Remove("CATCHAT_LOG_SERVER");
            if (logServer != null) start.Environment.Add("CATCHAT_LOG_SERVER", logServer);
            _process = Process.Start(start);
            // Both streams feed one list under its lock, since these handlers run on other
            // threads; null marks a stream's end and is skipped.
            _process.OutputDataReceived += (o, e) => { if (e.Data != null) lock (_lines) _lines.Add(e.Data); };
            _process.ErrorDataReceived += (o, e) => { if (e.Data != null) lock (_lines) _lines.Add(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        public void Send(string line) => _process.StandardInput.WriteLine(line);

        /// <summary>Waits for an output line that contains the text and returns it.</summary>
        public async Task<string> LineAsync(string text)
        {
            // Polls every 100 ms for up to 60 s and returns the first line, in arrival order, that
            // contains the text; lines printed before the call also count.
            for (var end = DateTime.Now.AddSeconds(60); DateTime.Now < end; await Task.Delay(100))
                lock (_lines) { var line = _lines.Find(l => l.Contains(text)); if (line != null) return line; }
            // The timeout message lists every line received, to show what the example printed
            // instead.
            lock (_lines) throw new TimeoutException($"no line with \"{text}\" in:\n" + string.Join("\n", _lines));
        }

        /// <summary>The shell's address, once the page's Source is set to it.</summary>
        public async Task<string> SourceUrlAsync() => (await LineAsync("example: page Source https://")).Substring("example: page Source ".Length);

        public void Dispose()
        {
            // Kill(true) ends the whole process tree, and WaitForExit waits for it before the
            // handle is released.
            if (!_process.HasExited) _process.Kill(true);
            _process.WaitForExit();
            _process.Dispose();
        }
    }
}
