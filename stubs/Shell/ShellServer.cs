// Stands in for the shell's HTTP server: at "/" the published browser app (ClientRoot, index.html
// by default), the connector probe, JSON and HTML commands and the websocket; uploads, raw GETs of
// item addresses and /__imagecache; a session per browser by cookie.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Applications.Chat.Data;
using Communication.Server.HTTP.Implementation.Server;
using JsonCommandSerializer = CS2JS.DotNet.JsonCommandSerializer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using QUASADEX.Commands;
using QUASADEX.Commands.Errors;

namespace Communication.Server.HTTP.Implementation.Server
{
    public abstract class HttpServer00Abstract
    {
        /// <summary>The address the server listens on, ending in "/".</summary>
        public string Location { get; protected set; }
    }
}

namespace DORLERIA.Shell
{
    public class ShellServer : HttpServer00Abstract
    {
        const string SessionCookie = "DORLERIA-Session";

        readonly WebApplication _app;
        readonly Store _store;
        readonly ILogger _log;
        readonly ILogger _clientlog;
        readonly ConcurrentDictionary<WebSocket, SemaphoreSlim> _sockets = new ConcurrentDictionary<WebSocket, SemaphoreSlim>();

        public bool Verbose { get; set; }

        public ShellServer(WebApplication app, Store store, string clientroot)
        {
            _app = app;
            _store = store;
            _log = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("DORLERIA.Shell");
            _clientlog = app.Services.GetRequiredService<ILoggerFactory>().CreateLogger("Client");
            store.Changed += Notify;

            app.UseWebSockets();
            app.Use(async (ctx, next) =>
            {
                var session = GetSession(ctx);
                var request = ctx.Request;
                var root = request.Path == "/";
                if (ctx.WebSockets.IsWebSocketRequest && root) await Socket(ctx, session);
                else if (HttpMethods.IsPost(request.Method) && request.HasFormContentType) await Upload(ctx, session);
                else if (HttpMethods.IsPost(request.Method) && root) await Command(ctx, session);
                else if (HttpMethods.IsGet(request.Method) && root && Accepts(request, "application/json")) await Answer(ctx, new CommandResult { Status = CommandStatusCode.result });
                else if (request.Path == "/__imagecache") await Raw(ctx, LocalPath(request.Query["uri"]));
                else await next();
            });
            if (Directory.Exists(clientroot))
            {
                var files = new PhysicalFileProvider(Path.GetFullPath(clientroot));
                app.UseDefaultFiles(new DefaultFilesOptions { FileProvider = files });
                app.UseStaticFiles(new StaticFileOptions { FileProvider = files, ServeUnknownFileTypes = true });
            }
            else
                _log.LogWarning("W5100-01: client folder {root} was not found; the browser app is not served.", clientroot);
            app.Run(ctx => Raw(ctx, ctx.Request.Path.Value));
        }

        public void Start()
        {
            _app.StartAsync().GetAwaiter().GetResult();
            Location = _app.Services.GetRequiredService<Microsoft.AspNetCore.Hosting.Server.IServer>()
                .Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/') + "/";
            lock (_store)
                _store.Advertise(Location + "@/repository", "local repository of " + Location);
            lock (_store)
                _store.AddSignInProviders(Location);
            _log.LogInformation("M5100-02: shell serving chat at {location}", Location);
        }

        public void WaitForShutdown() => _app.WaitForShutdown();

        static bool Accepts(HttpRequest request, string type) => request.Headers.Accept.ToString().Contains(type);

        Session GetSession(HttpContext ctx)
        {
            if (!ctx.Request.Cookies.TryGetValue(SessionCookie, out var id))
            {
                id = Convert.ToHexString(RandomNumberGenerator.GetBytes(16));
                ctx.Response.Cookies.Append(SessionCookie, id, new CookieOptions { HttpOnly = true, SameSite = SameSiteMode.Strict, Path = "/" });
            }
            lock (_store)
                return _store.GetSession(id);
        }

        static Task Answer(HttpContext ctx, CommandResult result)
        {
            ctx.Response.ContentType = "application/json";
            return ctx.Response.WriteAsync(JsonCommandSerializer.Serialize(result));
        }

        /// <summary>
        /// The bare command, or one wrapped in a CommandRequest (HTML content); answered as a
        /// CommandResult, or as HTML when text/html is accepted.
        /// </summary>
        async Task Command(HttpContext ctx, Session session)
        {
            var body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            object command;
            List<object> items;
            try { command = JsonCommandSerializer.Deserialize(body); }
            catch (Exception x) { command = null; body = x.Message; }
            if (command is CommandRequest request)
                command = request.Command;
            lock (_store)
                items = command == null ? new List<object> { Handlers.Error(new ShellRefusal("E5101-03: request could not be read: " + body)) }
                    : Handlers.Dispatch(session, command);
            if (Verbose || _store.TraceFlags.Count > 0)
                _log.LogInformation("M5101-04: {kind} -> {items}", command == null ? "?" : Handlers.KindOf(command), string.Join(", ", items.Select(i => (i as ErrorInfo)?.Message ?? i.GetType().Name)));
            if (Accepts(ctx.Request, "text/html"))
            {
                ctx.Response.ContentType = "text/html; charset=utf-8";
                await ctx.Response.WriteAsync(string.Concat(items.Select(i => i switch
                {
                    string html => html,
                    ErrorInfo e => "<p class='error'>" + WebUtility.HtmlEncode(e.Message) + "</p>",
                    _ => "<pre>" + WebUtility.HtmlEncode(JsonCommandSerializer.Serialize(i)) + "</pre>",
                })));
            }
            else
            {
                var failed = items.Any(i => i is ErrorInfo);
                await Answer(ctx, new CommandResult { Status = failed ? CommandStatusCode.notaccepted : CommandStatusCode.result, HasErrors = failed, Items = items });
            }
        }

        /// <summary>
        /// Files of a FormData post go under /@/uploads/&lt;new id&gt;/, or into the folder posted
        /// to (beside the file posted to); X-UploadMode "auto" asks for inline embedding. Their addresses
        /// are absolute, so that content embedding them shows them wherever it is rendered.
        /// </summary>
        async Task Upload(HttpContext ctx, Session session)
        {
            if (session.ActiveUPN == null)
            {
                ctx.Response.StatusCode = StatusCodes.Status403Forbidden;
                return;
            }
            var form = await ctx.Request.ReadFormAsync();
            var auto = ctx.Request.Headers["X-UploadMode"] == "auto";
            var path = ctx.Request.Path.Value;
            lock (_store)
                if (_store.Items.ContainsKey(Store.Normalize(path)))
                    path = Store.Parent(Store.Normalize(path));
            var folder = path == "/@/uploads" ? $"/@/uploads/{Guid.NewGuid():N}/" : path.TrimEnd('/') + "/";
            var files = new List<FileUploadResult>();
            foreach (var file in form.Files)
            {
                using var content = new MemoryStream();
                await file.CopyToAsync(content);
                lock (_store)
                    _store.Items[folder + file.FileName] = new Item { ContentType = file.ContentType, Content = content.ToArray(), Owner = session.ActiveUPN };
                files.Add(new FileUploadResult
                {
                    WorkspaceURI = $"{ctx.Request.Scheme}://{ctx.Request.Host}{folder}{Uri.EscapeDataString(file.FileName)}",
                    DisplayName = file.FileName,
                    Description = $"{file.Length} bytes, {file.ContentType}",
                    EmbeddingTemplate = !auto ? null : file.ContentType.StartsWith("image/") ? "image-embedding" : "uri-embedding",
                });
            }
            lock (_store)
                _store.Change(folder);
            await Answer(ctx, new CommandResult { Status = CommandStatusCode.result, Items = { new FileUploadResultCollection { Files = files } } });
        }

        string LocalPath(string uri) =>
            uri != null && Uri.TryCreate(new Uri(Location), uri, out var u) && u.Authority == new Uri(Location).Authority
            ? Uri.UnescapeDataString(u.AbsolutePath) : null;

        Task Raw(HttpContext ctx, string path)
        {
            Item item = null;
            lock (_store)
                if (path != null)
                    _store.Items.TryGetValue(path, out item);
            if (item == null)
            {
                ctx.Response.StatusCode = StatusCodes.Status404NotFound;
                return Task.CompletedTask;
            }
            ctx.Response.ContentType = item.ContentType;
            return ctx.Response.Body.WriteAsync(item.Content).AsTask();
        }

        /// <summary>
        /// Client log lines go to the server log, each batch acknowledged with UILogResult; a
        /// status indication is reported to the workspace's listeners.
        /// </summary>
        async Task Socket(HttpContext ctx, Session session)
        {
            using var socket = await ctx.WebSockets.AcceptWebSocketAsync();
            var gate = _sockets[socket] = new SemaphoreSlim(1);
            var buffer = new byte[16384];
            var message = new MemoryStream();
            try
            {
                while (socket.State == WebSocketState.Open)
                {
                    var received = await socket.ReceiveAsync(buffer, ctx.RequestAborted);
                    if (received.MessageType == WebSocketMessageType.Close)
                    {
                        await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                        break;
                    }
                    message.Write(buffer, 0, received.Count);
                    if (!received.EndOfMessage)
                        continue;
                    var text = Encoding.UTF8.GetString(message.ToArray());
                    message.SetLength(0);
                    object incoming = null;
                    try { incoming = JsonCommandSerializer.Deserialize(text); }
                    catch (Newtonsoft.Json.JsonException) { }
                    switch (incoming)
                    {
                        case UILogMessageCollection log:
                            foreach (var m in log.Messages ?? new List<UILogMessage>())
                                _clientlog.Log(m.Severity >= 400 ? LogLevel.Error : m.Severity >= 300 ? LogLevel.Warning : LogLevel.Information, "{message}", m.Message);
                            await Send(socket, gate, new UILogResult());
                            break;
                        case UIStatusIndication status:
                            lock (_store)
                                _store.ReportClientStatus(session, status.SessionState);
                            break;
                        default:
                            _log.LogWarning("W5100-03: websocket message was not used: {text}", text);
                            break;
                    }
                }
            }
            catch (Exception x) when (x is WebSocketException || x is OperationCanceledException)
            {
            }
            finally
            {
                _sockets.TryRemove(socket, out _);
            }
        }

        void Notify(string uri)
        {
            var notification = new ChangeNotificationCollection { Records = new List<ChangeNotificationRecord> { new ChangeNotificationRecord { URI = uri } } };
            foreach (var (socket, gate) in _sockets)
                _ = Send(socket, gate, notification);
        }

        static async Task Send(WebSocket socket, SemaphoreSlim gate, object message)
        {
            var bytes = Encoding.UTF8.GetBytes(JsonCommandSerializer.Serialize(message));
            await gate.WaitAsync();
            try
            {
                if (socket.State == WebSocketState.Open)
                    await socket.SendAsync(bytes, WebSocketMessageType.Text, true, CancellationToken.None);
            }
            catch (WebSocketException)
            {
            }
            finally
            {
                gate.Release();
            }
        }
    }
}
