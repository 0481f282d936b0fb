// Stands in for the workspace tree of the shell's app "chat": Store.Items by path, with folders
// made by the paths under them and by the mount paths of mounted collections.
using System;
using System.Collections.Generic;
using System.Linq;

using Applications.Chat.Data;

namespace DORLERIA.Shell
{
    public partial class Item
    {
        public DateTime CreationTime = DateTime.UtcNow;
        /// <summary>The viewers named for the item; when null they follow from ContentType.</summary>
        public List<string> RenderingTemplates;
    }

    public partial class Store
    {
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

        /// <summary>
        /// The paths of the items and folders right under the folder, by name; names starting
        /// with "@" belong to the shell and are not listed.
        /// </summary>
        public List<string> Children(string path)
        {
            var prefix = path == "/" ? "/" : path + "/";
            return Paths.Where(p => p.StartsWith(prefix) && p.Length > prefix.Length)
                .Select(p => prefix + p.Substring(prefix.Length).Split('/')[0])
                .Where(p => !p.Substring(prefix.Length).StartsWith("@"))
                .Distinct().OrderBy(p => p, StringComparer.OrdinalIgnoreCase).ToList();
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
