// Stands in for the collection requests of the shell's app "chat": the templates, validating and
// mounting a collection (a new one, one known by its URI, or the one mounted at a path), its
// status, its manifest for editing, and unmounting. A collection is known by its URI in
// Store.Collections; while mounted it shows in the workspace at its MountPath.
using System;
using System.Collections.Generic;
using System.Linq;

using Applications.Chat.Data;

namespace DORLERIA.Shell
{
    public static partial class Handlers
    {
        [Request("collection-templates")]
        static object CollectionTemplates(ChatStatusCommand c, Session s) => new CollectionTemplateCollection
        {
            Templates = s.Store.CollectionTemplates.Where(k => c.TemplateKey == null || k == c.TemplateKey).Select(k => new CollectionTemplate(k)).ToList()
        };

        static string JoinPath(params string[] parts) => "/" + string.Join("/", string.Join("/", parts).Split('/', StringSplitOptions.RemoveEmptyEntries));

        static CollectionStatus MountedAt(Session s, string path) =>
            s.Store.Collections.Values.FirstOrDefault(x => x.IsMounted && x.MountPath == JoinPath(path ?? ""));

        /// <summary>
        /// The collection known by its URI, else the one mounted at the path; null when neither is
        /// given, a refusal when the one given is not there.
        /// </summary>
        static CollectionStatus FindCollection(Session s, string uri, string path)
        {
            if (!string.IsNullOrEmpty(uri))
                return s.Store.Collections.TryGetValue(uri, out var known) ? known
                    : throw new ShellRefusal($"E5111-01: collection \"{uri}\" is not known.");
            if (!string.IsNullOrEmpty(path))
                return MountedAt(s, path) ?? throw new ShellRefusal($"E5111-02: no collection is mounted at \"{path}\".");
            return null;
        }

        /// <summary>
        /// What validate and mount make of the command: the collection it names (or a new one,
        /// when it names none or with CreateIf) with the settings sent over those it has; only a
        /// new one is placed in the repository sent, a known one stays in its own.
        /// </summary>
        static ChatCreateResult PrepareCollection(ChatCreateCommand c, Session s)
        {
            CollectionStatus known;
            try { known = FindCollection(s, c.CollectionURI, c.LogicalPath); }
            catch (ShellRefusal) when (c.CreateIf && string.IsNullOrEmpty(c.CollectionURI)) { known = null; }
            var p = c.Properties ?? new PublicationProperties();
            // Opened by its URI, the collection keeps the settings not sent; edited (by its path)
            // or new, it has those sent.
            var keep = string.IsNullOrEmpty(c.CollectionURI) ? null : known;
            var template = c.CollectionTemplate ?? known?.Kind;
            if (!s.Store.CollectionTemplates.Contains(template))
                throw new ShellRefusal($"E5111-03: collection template \"{template}\" is not known.");
            var name = p.DisplayName ?? keep?.DisplayName;
            if (string.IsNullOrWhiteSpace(name))
                throw new ShellRefusal("E5111-04: a collection needs a display name.");
            CollectionRecord record = null;
            if (known != null)
                s.Store.CollectionRecords.TryGetValue(known.CollectionURI, out record);
            var repository = Known(s, (known == null ? c.RepositoryLocation : record?.Repository) ?? s.Repository);
            if (!repository.IsConnected)
                throw new ShellRefusal($"E5111-05: repository \"{repository.Location}\" is not connected.");
            var path = known?.MountPath != null && c.LogicalName == null && c.PresentationDirectory == null ? known.MountPath
                : JoinPath(c.PresentationDirectory ?? "", c.LogicalName ?? name);
            var other = MountedAt(s, path);
            if (path == "/" || other != null && other != known)
                throw new ShellRefusal($"E5111-06: \"{path}\" cannot be the mount path of another collection.");
            return new ChatCreateResult
            {
                Action = c.Action,
                Author = record?.Owner ?? s.ActiveUPN,
                CollectionTemplate = template,
                CollectionURI = known?.CollectionURI,
                Description = p.Description ?? keep?.Description,
                DisplayName = name,
                Disposition = CollectionDisposition.ParametersValidated,
                LogicalName = path.Substring(path.LastIndexOf('/') + 1),
                PresentationPath = path,
                RepositoryLocation = repository.Location,
                AccessControl = p.AccessControl?.Entries?.Count > 0 ? p.AccessControl : keep?.ACL
                    ?? new AccessControlCollection { Entries = new List<AccessControlEntry> { new AccessControlEntry(s.ActiveUPN, "write") } },
            };
        }

        [Request("validate")]
        static object ValidateCollection(ChatCreateCommand c, Session s) => CreateConversation(c, s, false) ?? PrepareCollection(c, s);

        /// <summary>
        /// Creates the collection when it is new, takes the settings and mounts it.
        /// </summary>
        [Request("mount")]
        static object MountCollection(ChatCreateCommand c, Session s)
        {
            if (CreateConversation(c, s, true) is object conversation)
                return conversation;
            var r = PrepareCollection(c, s);
            r.CollectionURI ??= r.RepositoryLocation.TrimEnd('/') + "/collections/" + Guid.NewGuid().ToString("N");
            if (!s.Store.Collections.TryGetValue(r.CollectionURI, out var status))
                s.Store.Collections[r.CollectionURI] = status = new CollectionStatus { CollectionURI = r.CollectionURI };
            if (!s.Store.CollectionRecords.TryGetValue(r.CollectionURI, out var record))
                s.Store.CollectionRecords[r.CollectionURI] = record = new CollectionRecord { Owner = r.Author };
            var moved = status.IsMounted && status.MountPath != r.PresentationPath ? status.MountPath : null;
            status.DisplayName = r.DisplayName;
            status.Description = r.Description;
            status.Kind = r.CollectionTemplate;
            status.ACL = r.AccessControl;
            status.MountPath = r.PresentationPath;
            status.IsMounted = true;
            status.State = CollectionMountState.mounted;
            record.Repository = r.RepositoryLocation;
            record.Keywords = c.Properties?.Keywords ?? (string.IsNullOrEmpty(c.CollectionURI) ? null : record.Keywords);
            r.Disposition = CollectionDisposition.Mounted;
            if (moved != null)
                s.Store.Change(moved);
            s.Store.Change(r.PresentationPath);
            return r;
        }

        [Request("unmount")]
        static object UnMountCollection(ChatCreateCommand c, Session s)
        {
            var status = FindCollection(s, c.CollectionURI, c.LogicalPath) ?? throw new ShellRefusal("E5111-07: no collection was named.");
            if (!status.IsMounted)
                throw new ShellRefusal($"E5111-08: collection \"{status.CollectionURI}\" is not mounted.");
            status.IsMounted = false;
            status.State = CollectionMountState.available;
            s.Store.Change(status.MountPath);
            return status;
        }

        [Request("collection-status")]
        static object CollectionStatusByURI(ChatManifestCommand c, Session s) => StatusOf(s, ConversationOf(s, c.CollectionURI)) ??
            FindCollection(s, c.CollectionURI ?? "", null) ?? throw new ShellRefusal("E5111-07: no collection was named.");

        [Request("collection-status")]
        static object CollectionStatusAt(ChatReadCommand c, Session s) => ConversationStatus(c, s) ??
            FindCollection(s, null, c.LogicalPath ?? "") ?? throw new ShellRefusal("E5111-07: no collection was named.");

        /// <summary>
        /// The settings of the collection mounted at the path, for editing.
        /// </summary>
        static object CollectionManifest(ChatManifestCommand c, Session s)
        {
            var status = FindCollection(s, null, c.LogicalPath) ?? throw new ShellRefusal("E5111-07: no collection was named.");
            s.Store.CollectionRecords.TryGetValue(status.CollectionURI, out var record);
            return new ManifestResult
            {
                URI = status.CollectionURI,
                Kind = status.Kind,
                Title = status.DisplayName,
                IsOwner = record?.Owner == s.ActiveUPN,
                CanModify = true,
                Content = new PublicationProperties
                {
                    Kind = status.Kind,
                    DisplayName = status.DisplayName,
                    Description = status.Description,
                    Keywords = record?.Keywords,
                    Author = record?.Owner,
                    WorkspaceURI = status.MountPath,
                    AccessControl = status.ACL,
                },
            };
        }

        /// <summary>
        /// The starting settings of a new collection: the first template, owned by the user.
        /// </summary>
        [Request("collection-create")]
        static object CollectionCreate(ChatManifestCommand c, Session s) => new ManifestResult
        {
            Kind = s.Store.CollectionTemplates.FirstOrDefault(),
            IsOwner = true,
            CanModify = true,
            Content = new PublicationProperties
            {
                Kind = s.Store.CollectionTemplates.FirstOrDefault(),
                Author = s.ActiveUPN,
                AccessControl = new AccessControlCollection { Entries = new List<AccessControlEntry> { new AccessControlEntry(s.ActiveUPN, "write") } },
            },
        };
    }
}
