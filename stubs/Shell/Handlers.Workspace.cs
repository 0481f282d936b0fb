// Stands in for the shell's workspace requests of the app "chat": item and
// listing reads, HTML content, the properties reads, the write of a document, delete, search and
// uri-info, all over the items the store holds (Store.Workspace.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

using Applications.Chat.Data;
using QUASADEX.Commands.Database.Results;

namespace DORLERIA.Shell
{
    /// <summary>
    /// Marks a method (ChatReadCommand, Session) that answers the item-only and plain reads of the
    /// paths it makes itself (contacts, accounts, conversations ...), and returns null for others.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class PageAttribute : Attribute
    {
    }

    public static partial class Handlers
    {
        const int PageSize = 10;

        static readonly List<MethodInfo> _pages = typeof(Handlers)
            .GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.IsDefined(typeof(PageAttribute))).ToList();

        static object Page(ChatReadCommand c, Session s) =>
            _pages.Select(m => m.Invoke(null, new object[] { c, s })).FirstOrDefault(r => r != null);

        /// <summary>The normalized path of an item of the mounted workspace.</summary>
        static string Find(Session s, string logicalpath)
        {
            if (!s.IsInventoryMounted)
                throw new ShellRefusal("E5106-01: the workspace is not mounted.");
            var path = Store.Normalize(logicalpath);
            if (!s.Store.Exists(path))
                throw new ShellRefusal($"E5106-02: item \"{path}\" was not found.");
            return path;
        }

        static string Name(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static string Text(Item item) => Encoding.UTF8.GetString(item.Content ?? new byte[0]);

        static bool IsHtml(Item item) => item?.ContentType == "text/html";

        /// <summary>Title, description, keywords and first image of an HTML document.</summary>
        static (string Title, string Description, string Keywords, string Image) Meta(Item item)
        {
            if (!IsHtml(item))
                return default;
            var html = Text(item);
            string Get(string pattern) => Regex.Match(html, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline) is { Success: true } m
                ? WebUtility.HtmlDecode(m.Groups[1].Value.Trim()) : null;
            return (Get("<title>(.*?)</title>"), Get("<meta\\s+name=['\"]description['\"]\\s+content=['\"](.*?)['\"]"),
                Get("<meta\\s+name=['\"]keywords['\"]\\s+content=['\"](.*?)['\"]"), Get("<img\\s[^>]*src=['\"](.*?)['\"]"));
        }

        /// <summary>
        /// The viewers of an item: those it names, or by content type; a mounted collection is
        /// listed with its properties; a folder names none (the client lists it).
        /// </summary>
        static List<string> Viewers(Store store, string path)
        {
            if (store.CollectionAt(path) != null)
                return new List<string> { "listing", "collection-properties" };
            if (!store.Items.TryGetValue(path, out var item))
                return new List<string>();
            var type = item.ContentType ?? "";
            return item.RenderingTemplates ?? (IsHtml(item) ? new List<string> { "static-html", "text-editor", "publication-properties" }
                : type.StartsWith("image/") ? new List<string> { "image-viewer", "file-properties" }
                : type == "application/pdf" ? new List<string> { "embedded-pdf", "file-properties" }
                : type.EndsWith("xml") ? new List<string> { "xml-editor", "file-properties" }
                : type.StartsWith("text/") ? new List<string> { "static-html", "file-properties" }
                : new List<string> { "file-properties" });
        }

        static ChatItemData ItemData(Store store, string path, string actions)
        {
            store.Items.TryGetValue(path, out var item);
            return new ChatItemData
            {
                Name = Name(path),
                DisplayName = Meta(item).Title ?? store.CollectionAt(path)?.DisplayName,
                Author = item?.Owner,
                FileSize = item?.Content?.Length ?? 0,
                FileSizeRID = item == null ? null : $"{item.Content?.Length ?? 0} bytes",
                ChangeTimeRT = item?.ChangeTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"),
                IconURI = item == null ? "&#x1F4C1;" : "&#x1F4C4;",
                Actions = actions == null ? null : new List<object> { new ActionCommandIDList { SList = actions } },
                CollectionURI = store.CollectionAt(path)?.CollectionURI,
            };
        }

        /// <summary>The item with its breadcrumb, a file's content named relative to its folder (BaseURI); a listing read (Pagination set) adds a page of its children.</summary>
        static ChatReadResult ReadResult(Session s, string path, ChatReadCommand c)
        {
            var segments = new List<ChatPathSegment> { new ChatPathSegment { Name = "workspace", URI = "/" } };
            for (var p = path; p != "/"; p = Store.Parent(p))
                segments.Insert(1, new ChatPathSegment { Name = Name(p), URI = p });
            s.Store.Items.TryGetValue(path, out var item);
            var actions = path == "/" ? Store.RootActions : s.Store.CollectionAt(path) != null ? Store.CollectionActions : item != null ? Store.FileActions : "ItemDelete";
            var baseitem = ItemData(s.Store, path, actions == "" ? null : actions);
            baseitem.RenderingTemplates = Viewers(s.Store, path);
            baseitem.MainContentURI = item == null ? null : Name(path);
            var result = new ChatReadResult
            {
                BaseItem = baseitem,
                BaseURI = (item == null ? path : Store.Parent(path)).TrimEnd('/') + "/",
                Path = new ChatPathSegmentList { Segments = segments },
                PublicationAuthor = item?.Owner,
                CollectionURI = s.Store.CollectionAt(path)?.CollectionURI,
            };
            if (c.Pagination != null)
            {
                var children = s.Store.Children(path);
                var top = c.Pagination.Top > 0 ? c.Pagination.Top : PageSize;
                result.Items = children.Skip(c.Pagination.Skip).Take(top).Select(p => ItemData(s.Store, p, "ItemView;ItemProperties;-;ItemDelete")).ToList();
                result.Pagination = new RecordSetPaginationResult { Skip = c.Pagination.Skip, Top = top, Total = children.Count };
            }
            return result;
        }

        [Request("item-only")]
        static object ReadItem(ChatReadCommand c, Session s) => Page(c, s) ?? ReadResult(s, Find(s, c.LogicalPath), new ChatReadCommand());

        /// <summary>
        /// A read without ResultRequested: the HTML content (Format "HTML"), or the item, with a
        /// page of its children when Pagination is set.
        /// </summary>
        [Request("")]
        static object Read(ChatReadCommand c, Session s)
        {
            if (Page(c, s) is object page)
                return page;
            var path = Find(s, c.LogicalPath);
            if (c.Format != "HTML")
                return ReadResult(s, path, c);
            s.Store.Items.TryGetValue(path, out var item);
            if (item?.ContentType?.StartsWith("text/") != true)
                throw new ShellRefusal($"E5106-03: item \"{path}\" has no text content.");
            return IsHtml(item) ? Text(item) : "<pre>" + WebUtility.HtmlEncode(Text(item)) + "</pre>";
        }

        static Item File(Session s, string logicalpath) =>
            s.Store.Items.TryGetValue(Find(s, logicalpath), out var item) ? item
            : throw new ShellRefusal($"E5106-04: \"{Store.Normalize(logicalpath)}\" is a folder, not a file.");

        [Request("file-properties")]
        static object FilePropertiesRead(ChatReadCommand c, Session s)
        {
            var item = File(s, c.LogicalPath);
            return new FileProperties
            {
                URI = Store.Normalize(c.LogicalPath),
                FileSize = item.Content?.Length ?? 0,
                FileSizeRID = $"{item.Content?.Length ?? 0} bytes",
                CreationTime = item.CreationTime,
                ChangeTime = item.ChangeTime,
                Author = item.Owner,
                ContentType = item.ContentType,
            };
        }

        [Request("properties")]
        static object PublicationPropertiesRead(ChatReadCommand c, Session s)
        {
            var item = File(s, c.LogicalPath);
            var meta = Meta(item);
            return new PublicationProperties
            {
                WorkspaceURI = Store.Normalize(c.LogicalPath),
                Kind = item.ContentType,
                CommonName = Name(Store.Normalize(c.LogicalPath)),
                DisplayName = meta.Title ?? Name(Store.Normalize(c.LogicalPath)),
                Description = meta.Description,
                Keywords = meta.Keywords,
                Author = item.Owner,
                PublicationTime = item.ChangeTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm"),
            };
        }

        [Request("collection-properties")]
        static object CollectionPropertiesRead(ChatReadCommand c, Session s)
        {
            var collection = s.Store.CollectionAt(Find(s, c.LogicalPath))
                ?? throw new ShellRefusal($"E5106-05: no collection is mounted at \"{Store.Normalize(c.LogicalPath)}\".");
            s.Store.CollectionRecords.TryGetValue(collection.CollectionURI, out var record);
            return new CollectionProperties { FileName = collection.DisplayName, ConnectionString = collection.CollectionURI, ContainerFile = record?.Repository, LocalCacheDirectory = collection.MountPath };
        }

        /// <summary>The write without Action: the content of a document, created when new.</summary>
        [Request("")]
        static object Write(ChatWriteCommand c, Session s)
        {
            if (!s.IsInventoryMounted)
                throw new ShellRefusal("E5106-01: the workspace is not mounted.");
            var path = Store.Normalize(c.LogicalPath);
            s.Store.Items.TryGetValue(path, out var item);
            if (item == null && s.Store.IsFolder(path))
                throw new ShellRefusal($"E5106-04: \"{path}\" is a folder, not a file.");
            if (item == null)
                s.Store.Items[path] = item = new Item { ContentType = "text/html", Owner = s.ActiveUPN };
            item.Content = Encoding.UTF8.GetBytes(c.Content ?? "");
            item.ChangeTime = DateTime.UtcNow;
            s.Store.Change(path);
            return new ChatWriteResult { Destination = path };
        }

        [Request("delete")]
        static object Delete(ChatWriteCommand c, Session s)
        {
            var path = Find(s, c.LogicalPath);
            if (path == "/" || !s.Store.Delete(path))
                throw new ShellRefusal($"E5106-06: \"{path}\" cannot be deleted.");
            s.Store.Change(path);
            return new ChatWriteResult { Destination = path };
        }

        /// <summary>Items whose name or text holds the search text, any case.</summary>
        [Request("")]
        static object Search(SearchCommand c, Session s)
        {
            Find(s, "/");
            if (string.IsNullOrWhiteSpace(c.SearchText))
                throw new ShellRefusal("E5106-07: there is nothing to search for.");
            bool Matches(string text) => text?.Contains(c.SearchText.Trim(), StringComparison.OrdinalIgnoreCase) == true;
            return new SearchResultCollection
            {
                Results = s.Store.Items.Where(i => !i.Key.StartsWith("/@") && (Matches(Name(i.Key)) || i.Value.ContentType?.StartsWith("text/") == true && Matches(Text(i.Value))))
                    .OrderBy(i => i.Key).Select(i => new SearchResult
                    {
                        Title = Meta(i.Value).Title ?? Name(i.Key),
                        SearchResultURI = i.Key,
                        SubjectURI = i.Key,
                        Author = i.Value.Owner,
                        PublicationKind = i.Value.ContentType,
                        KindIconRID = "&#x1F4C4;",
                        Actions = new List<object> { new ActionCommandIDList { SList = "ItemView;-;ItemDelete" } },
                        Properties = new PublicationProperties { WorkspaceURI = i.Key, Kind = i.Value.ContentType, Description = Meta(i.Value).Description, PublicationTime = i.Value.ChangeTime.ToLocalTime().ToString("yyyy-MM-dd HH:mm") },
                    }).Concat(PublicationHits(s, c.SearchText.Trim())).ToList()
            };
        }

        /// <summary>
        /// A preview of a page this shell serves (no other address is fetched): its title,
        /// description and first image, resolved against the page.
        /// </summary>
        [Request("uri-info")]
        static object UriInfo(ChatStatusCommand c, Session s)
        {
            if (c.URI == null || !Uri.TryCreate(new Uri("http://127.0.0.1/"), c.URI, out var uri) || !uri.IsLoopback)
                throw new ShellRefusal($"E5106-08: \"{c.URI}\" is not an address of this shell.");
            var item = File(s, uri.AbsolutePath);
            var meta = Meta(item);
            var image = meta.Image != null ? new Uri(uri, meta.Image) : item.ContentType?.StartsWith("image/") == true ? uri : null;
            var absolute = Uri.IsWellFormedUriString(c.URI, UriKind.Absolute);
            return new UriInfoResult
            {
                URI = c.URI,
                SiteURI = absolute ? uri.GetLeftPart(UriPartial.Authority) + "/" : "/",
                SiteName = absolute ? uri.Authority : "workspace",
                Title = meta.Title ?? Name(Store.Normalize(uri.AbsolutePath)),
                Description = meta.Description,
                ImageURI = image == null ? null : absolute ? image.AbsoluteUri : image.PathAndQuery,
            };
        }
    }
}
