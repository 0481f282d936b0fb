// Stands in for the contact and publishing requests of the shell's app "chat" (contacts, profiles
// and publishing items): a contact's page is "/@/contacts/<UPN>", the signed-in identity's contact
// list is "/@/contacts"; a user profile published by one identity is what another looks up, adds
// and lists.
using System;
using System.Collections.Generic;
using System.Linq;

using Applications.Chat.Data;

namespace DORLERIA.Shell
{
    public static partial class Handlers
    {
        const string ContactsPath = "/@/contacts";
        const string UserManifest = "UserManifest";

        static string ContactURI(string upn) => ContactsPath + "/" + upn;

        /// <summary>
        /// The UPN a contact path names: "@/contacts/&lt;UPN&gt;", with or without a leading "/"
        /// or "dorleria:"; null for any other path.
        /// </summary>
        static string ContactUPN(string path)
        {
            path = (path ?? "").StartsWith("dorleria:") ? path.Substring(9) : path ?? "";
            path = path.TrimStart('/');
            return path.StartsWith("@/contacts/") && path.Length > 11 ? path.Substring(11) : null;
        }

        static bool IsContacts(string path) => (path ?? "").TrimStart('/').TrimEnd('/') == ContactsPath.TrimStart('/');

        static string SignedUPN(Session s) => s.ActiveUPN ?? throw new ShellRefusal("E5109-01: no identity is signed in.");

        /// <summary>
        /// The contact as the session sees it: the published profile where the signed-in identity
        /// reads it, else for the session's own identities what their certificate tells; null when
        /// neither.
        /// </summary>
        static ContactRecord SeenContact(Session s, string upn)
        {
            if (upn == null)
                return null;
            if (s.Store.Contacts.TryGetValue(upn, out var profile) && (s.Opened.Contains(upn) || Store.Reads(profile, s.ActiveUPN)))
                return profile;
            if (!s.Opened.Contains(upn) || !s.Store.Identities.TryGetValue(upn, out var identity))
                return null;
            return new ContactRecord
            {
                UPN = upn,
                DisplayName = identity.CommonName,
                CommonName = identity.CommonName,
                KeyIdentifier = identity.KeyID,
                HasPrivateKey = identity.HasPrivateKey,
                WorkspaceURI = ContactURI(upn),
            };
        }

        static ContactRecord VisibleContact(Session s, string upn) =>
            SeenContact(s, upn) ?? throw new ShellRefusal($"E5109-02: no profile of \"{upn}\" is published to you.");

        static ContactCollection ContactRecords(IEnumerable<ContactRecord> records, string path)
        {
            var upn = ContactUPN(path);
            return new ContactCollection { Records = records.Where(r => r != null && (upn == null || r.UPN == upn)).ToList() };
        }

        /// <summary>
        /// The page of the contact list or of a contact, with the actions it offers the signed-in
        /// identity; null for any other path.
        /// </summary>
        [Page]
        static ChatReadResult ContactPage(ChatReadCommand c, Session s)
        {
            var path = c.LogicalPath;
            var upn = ContactUPN(path);
            if (!IsContacts(path) && upn == null)
                return null;
            var me = SignedUPN(s);
            var contact = upn == null ? null : LookupContact(s, upn);
            var actions = upn == null || upn == me ? "UserPublish ContactListing"
                : (contact.Kind == null || s.Store.ContactsOf(me).Contains(upn) ? "" : "ContactAdd ") + "ContactPublish ContactListing";
            return new ChatReadResult
            {
                BaseItem = new ChatItemData
                {
                    Name = upn ?? "contacts",
                    DisplayName = contact?.DisplayName ?? "Contacts",
                    Author = upn,
                    RenderingTemplates = new List<string> { upn == null ? "contact-listing" : "contact" },
                    Actions = new List<object> { new ActionCommandIDList { SList = actions } },
                },
            };
        }

        /// <summary>
        /// Any name resolves: with no profile the session sees, to a record without a Kind that
        /// holds only the name.
        /// </summary>
        static ContactRecord LookupContact(Session s, string upn) =>
            SeenContact(s, upn) ?? new ContactRecord { UPN = upn, DisplayName = upn, WorkspaceURI = ContactURI(upn) };

        /// <summary>
        /// The published profiles and manifests the signed-in identity reads whose name, keywords,
        /// description or author contain the text, for the search.
        /// </summary>
        static IEnumerable<SearchResult> PublicationHits(Session s, string text)
        {
            bool Hit(PublicationProperties p) => new[] { p.DisplayName, p.Keywords, p.Description, p.Author }
                .Any(f => f != null && f.Contains(text ?? "", StringComparison.OrdinalIgnoreCase));
            var mine = s.ActiveUPN == null ? new List<string>() : s.Store.ContactsOf(s.ActiveUPN);
            return s.Store.Contacts.Values.Where(p => Store.Reads(p, s.ActiveUPN) && Hit(p)).Select(p => new SearchResult
                {
                    Title = p.DisplayName, SearchResultURI = p.WorkspaceURI, Author = p.Author, PublicationKind = p.Kind, Properties = CopyPublication(p),
                    Actions = p.UPN == s.ActiveUPN || mine.Contains(p.UPN) ? null : new List<object> { new ActionCommandIDList { SList = "ContactAdd" } },
                })
                .Concat(s.Store.Manifests.Values.SelectMany(l => l).Where(m => Store.Reads((PublicationProperties)m.Content, s.ActiveUPN) && Hit((PublicationProperties)m.Content))
                .Select(m => new SearchResult { Title = m.Title, SearchResultURI = m.URI, Author = ((PublicationProperties)m.Content).Author, PublicationKind = m.Kind, Properties = (PublicationProperties)m.Content }));
        }

        [Request("contact")]
        static object ContactRead(ChatReadCommand c, Session s) =>
            VisibleContact(s, ContactUPN(c.LogicalPath) ?? throw new ShellRefusal($"E5109-03: \"{c.LogicalPath}\" is not a contact."));

        /// <summary>
        /// The contact with the manifests published for it that the signed-in identity reads, its
        /// profile first.
        /// </summary>
        [Request("manifest")]
        static object ManifestRead(ChatReadCommand c, Session s)
        {
            var contact = LookupContact(s, ContactUPN(c.LogicalPath) ?? throw new ShellRefusal($"E5109-03: \"{c.LogicalPath}\" is not a contact."));
            var manifests = new ManifestCollection { URI = contact.WorkspaceURI };
            if (contact.Kind == UserManifest)
                manifests.Items.Add(new ManifestResult { URI = contact.WorkspaceURI, Kind = UserManifest, Title = contact.DisplayName, Content = CopyPublication(contact), RenderingTemplates = new List<string>() });
            if (s.Store.Manifests.TryGetValue(contact.WorkspaceURI, out var published))
                manifests.Items.AddRange(published.Where(m => Store.Reads((PublicationProperties)m.Content, s.ActiveUPN)));
            return new object[] { contact, manifests };
        }

        /// <summary>
        /// The signed-in identity's contacts, or the one a path names; a path naming the signed-in
        /// identity names it too (the account owner picker looks it up).
        /// </summary>
        [Request("contact-listing")]
        static object ContactListing(ChatReadCommand c, Session s)
        {
            if (!IsContacts(c.LogicalPath) && ContactUPN(c.LogicalPath) == null)
                throw new ShellRefusal($"E5109-04: \"{c.LogicalPath}\" lists no contacts.");
            var own = ContactUPN(c.LogicalPath) == s.ActiveUPN ? new[] { s.ActiveUPN } : new string[0];
            return ContactRecords(s.Store.ContactsOf(SignedUPN(s)).Union(own).Select(upn => SeenContact(s, upn)), c.LogicalPath);
        }

        [Request("identity-listing")]
        static object IdentityListing(ChatReadCommand c, Session s) => ContactRecords(s.Opened.Select(upn => SeenContact(s, upn)), c.LogicalPath);

        [Request("contact-add")]
        static object ContactAdd(ChatWriteCommand c, Session s)
        {
            var contact = VisibleContact(s, ContactUPN(c.Argument));
            var list = s.Store.ContactsOf(SignedUPN(s));
            if (!list.Contains(contact.UPN))
                list.Add(contact.UPN);
            s.Store.Change(ContactsPath);
            return new ChatWriteResult { Destination = contact.WorkspaceURI };
        }

        /// <summary>
        /// The publication types a path offers: the signed-in identity's profile (no path or its own
        /// contact page), a contact, or any other item.
        /// </summary>
        static List<PublicationTemplate> PublicationOptions(Session s, string path)
        {
            var upn = path == null ? SignedUPN(s) : ContactUPN(path);
            var (type, header, reader) = upn == s.ActiveUPN ? (UserManifest, "User profile", "public")
                : upn != null ? ("ContactManifest", "Contact", null) : ("PublicationManifest", "Publication", null);
            var acl = new AccessControlCollection { Entries = new List<AccessControlEntry>() };
            return new List<PublicationTemplate> { new PublicationTemplate { PublicationType = type, Header = header, DefaultAccessControl = reader == null ? acl : acl.WithReader(reader) } };
        }

        static string PublicationPath(Session s, string path) => path == null ? ContactURI(SignedUPN(s)) : Store.Normalize(path);

        static PublicationProperties CopyPublication(PublicationProperties p) => new PublicationProperties
        {
            DisplayName = p.DisplayName, Description = p.Description, Keywords = p.Keywords, MainContentURI = p.MainContentURI, LogoURI = p.LogoURI,
            Author = p.Author, PublicationTime = p.PublicationTime, AccessControl = p.AccessControl, WorkspaceURI = p.WorkspaceURI,
        };

        /// <summary>
        /// The settings of the collection mounted at the path; else the publication options of the
        /// path and what the signed-in identity published there before.
        /// </summary>
        [Request("manifest-inquiry")]
        static object ManifestInquiry(ChatManifestCommand c, Session s)
        {
            if (c.LogicalPath != null && MountedAt(s, c.LogicalPath) != null)
                return CollectionManifest(c, s);
            var options = PublicationOptions(s, c.LogicalPath);
            var path = PublicationPath(s, c.LogicalPath);
            PublicationProperties existing = options[0].PublicationType == UserManifest
                ? (s.Store.Contacts.TryGetValue(s.ActiveUPN, out var profile) ? CopyPublication(profile) : null)
                : s.Store.Manifests.TryGetValue(path, out var published) ? published.Select(m => (PublicationProperties)m.Content).FirstOrDefault(p => p.Author == s.ActiveUPN) : null;
            return new ManifestResult { URI = path, Kind = options[0].PublicationType, PublicationOptions = options, Content = existing, IsOwner = true, CanModify = true };
        }

        /// <summary>
        /// Publishes the properties with their access control: a user profile replaces the signed-in
        /// identity's profile, any other manifest replaces the one it published at the path before.
        /// </summary>
        [Request("manifest-publish")]
        static object ManifestPublish(ChatManifestCommand c, Session s)
        {
            var upn = SignedUPN(s);
            var type = PublicationOptions(s, c.LogicalPath)[0].PublicationType;
            if (c.Template != type)
                throw new ShellRefusal($"E5109-05: publication type \"{c.Template}\" is not offered for \"{c.LogicalPath}\".");
            if (!(c.Argument is PublicationProperties argument) || string.IsNullOrWhiteSpace(argument.DisplayName))
                throw new ShellRefusal("E5109-06: a publication needs a display name.");
            var path = PublicationPath(s, c.LogicalPath);
            var p = CopyPublication(argument);
            p.Author = upn;
            p.WorkspaceURI = path;
            p.PublicationTime = DateTime.UtcNow.ToString("o");
            p.AccessControl = c.AccessControl;
            if (type == UserManifest)
            {
                var identity = s.Store.Identities[upn];
                s.Store.Contacts[upn] = new ContactRecord
                {
                    UPN = upn, Kind = UserManifest, CommonName = identity.CommonName, KeyIdentifier = identity.KeyID, HasPrivateKey = identity.HasPrivateKey,
                    DisplayName = p.DisplayName, Description = p.Description, Keywords = p.Keywords, MainContentURI = p.MainContentURI, LogoURI = p.LogoURI,
                    Author = upn, PublicationTime = p.PublicationTime, AccessControl = p.AccessControl, WorkspaceURI = path,
                };
            }
            var manifest = new ManifestResult { URI = path, Kind = type, Title = p.DisplayName, Content = p, RenderingTemplates = new List<string>(), IsOwner = true, CanModify = true };
            if (type != UserManifest)
            {
                if (!s.Store.Manifests.TryGetValue(path, out var list))
                    s.Store.Manifests[path] = list = new List<ManifestResult>();
                list.RemoveAll(m => ((PublicationProperties)m.Content).Author == upn);
                list.Add(manifest);
            }
            s.Store.Change(path);
            return manifest;
        }
    }
}
