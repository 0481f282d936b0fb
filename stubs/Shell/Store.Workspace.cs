// Stands in for the workspace tree of the shell's app "chat": Store.Items by path, with folders
// made by the paths under them and by the mount paths of mounted collections.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Applications.Chat.Data;

namespace DORLERIA.Shell
{
    /// <summary>
    /// Marks a const string of Store, ";"-separated action ids offered by the workspace "root",
    /// by a mounted "collection", or by every "file" (before its delete action).
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class WorkspaceActionsAttribute : Attribute
    {
        public string Kind { get; }

        public WorkspaceActionsAttribute(string kind)
        {
            Kind = kind;
        }
    }

    public partial class Item
    {
        public DateTime CreationTime = DateTime.UtcNow;
        /// <summary>The viewers named for the item; when null they follow from ContentType.</summary>
        public List<string> RenderingTemplates;
    }

    public partial class Store
    {
        /// <summary>The actions of the root, a collection and a file, from the [WorkspaceActions] lists of the areas.</summary>
        public static readonly string RootActions = WorkspaceActions("root"), CollectionActions = WorkspaceActions("collection"),
            FileActions = string.Join(";", WorkspaceActions("file"), "ItemDelete").TrimStart(';');

        static string WorkspaceActions(string kind) => string.Join(";", typeof(Store).GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)
            .Where(f => f.GetCustomAttribute<WorkspaceActionsAttribute>()?.Kind == kind).Select(f => (string)f.GetValue(null)));

        /// <summary>
        /// "/a//b/", "a/b" and "/a/%62" are the item "/a/b"; the workspace root is "/".
        /// </summary>
        public static string Normalize(string path)
        {
            var segments = Uri.UnescapeDataString(path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);
            return "/" + string.Join("/", segments);
        }

        public static string Parent(string path) => path == "/" ? null : Normalize(path.Substring(0, path.LastIndexOf('/')));

        public CollectionStatus CollectionAt(string path) =>
            Collections.Values.FirstOrDefault(c => c.IsMounted && c.MountPath != null && Normalize(c.MountPath) == path);

        IEnumerable<string> Paths => Items.Keys.Concat(Collections.Values.Where(c => c.IsMounted && c.MountPath != null).Select(c => Normalize(c.MountPath)));

        /// <summary>A folder holds items or mounted collections under its path; the root always is one.</summary>
        public bool IsFolder(string path) => path == "/" || Paths.Any(p => p.StartsWith(path + "/"));

        public bool Exists(string path) => Items.ContainsKey(path) || IsFolder(path) || CollectionAt(path) != null;

        /// <summary>When a change was last reported at each path (Change).</summary>
        readonly Dictionary<string, DateTime> Touched = new Dictionary<string, DateTime>();

        /// <summary>The latest change of the item or of anything under it.</summary>
        public DateTime ChangeTime(string path) => Items.Select(i => (i.Key, i.Value.ChangeTime)).Concat(Touched.Select(t => (t.Key, t.Value)))
            .Where(t => t.Key == path || t.Key.StartsWith(path + "/")).Select(t => t.Item2).DefaultIfEmpty().Max();

        /// <summary>
        /// The paths of the items and folders right under the folder, the latest changed first;
        /// names starting with "@" belong to the shell and are not listed.
        /// </summary>
        public List<string> Children(string path)
        {
            var prefix = path == "/" ? "/" : path + "/";
            return Paths.Where(p => p.StartsWith(prefix) && p.Length > prefix.Length)
                .Select(p => prefix + p.Substring(prefix.Length).Split('/')[0])
                .Where(p => !p.Substring(prefix.Length).StartsWith("@"))
                .Distinct().OrderByDescending(ChangeTime).ThenBy(p => p, StringComparer.OrdinalIgnoreCase).ToList();
        }

        /// <summary>Removes the item and everything under it; false when there was nothing.</summary>
        public bool Delete(string path)
        {
            var gone = Items.Keys.Where(p => p == path || p.StartsWith(path + "/")).ToList();
            gone.ForEach(p => Items.Remove(p));
            return gone.Count > 0;
        }
    }
}
