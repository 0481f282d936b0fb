// Stands in for the shell's sign-in and identity requests of the app "chat": the
// contact lookup of an identity, the DigiD credential install and login, the identities opened in
// a session, and the export and import of a credential by transfer code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Applications.Chat.Data;
using Applications.Chat.Data.DIGID;
using DORLERIA.Security.Data;
using QUASADEX.Commands.Workspace;

namespace DORLERIA.Shell
{
    public static partial class Handlers
    {
        /// <summary>
        /// The contact of a UPN: one the store holds, else one made from an identity opened here
        /// (the header shows the signed-in user through it).
        /// </summary>
        [Request("contact-lookup")]
        static object ContactLookup(ChatManifestCommand c, Session s)
        {
            return LookupContact(s, c.LogicalPath);
        }

        #region DigiD

        /// <summary>
        /// The DigiD credential of the user at the service: available once opened in this
        /// session, else asking for its password, else to be requested.
        /// </summary>
        static DigidStatusResult Digid(ChatStatusCommand c, Session s)
        {
            if (string.IsNullOrWhiteSpace(c.UserName))
                throw new ShellRefusal("E5107-01: the DigiD flow names no user.");
            var exists = s.Store.DigidCredentials.ContainsKey(c.URI + "#" + c.UserName);
            var open = exists && s.Opened.Contains(c.UserName);
            s.Store.Identities.TryGetValue(c.UserName, out var identity);
            return new DigidStatusResult
            {
                UserName = c.UserName,
                ServiceURI = c.URI,
                KeyIdentifier = open ? identity.KeyID : null,
                IsCredentialAvailable = open,
                IsPasswordRequired = exists && !open,
                IsRepositorySelected = open && identity.RepositoryURI != null,
                SelectedRepository = open ? identity.RepositoryURI : null,
                Disposition = open ? DigidDisposition.Ready : exists ? DigidDisposition.Password : DigidDisposition.Unavailable,
            };
        }

        static KeyContainer DigidCredential(ChatStatusCommand c, Session s) =>
            s.Store.DigidCredentials.TryGetValue(c.URI + "#" + c.UserName, out var container) ? container
            : throw new ShellRefusal($"E5107-02: \"{c.UserName}\" has no DigiD credential here.");

        [Request("digid-status")]
        static object DigidStatus(ChatStatusCommand c, Session s) => Digid(c, s);

        /// <summary>A new credential for the user, protected by the password, opened at once.</summary>
        [Request("digid-certreq")]
        static object DigidCertRequest(ChatStatusCommand c, Session s)
        {
            if (Digid(c, s).Disposition != DigidDisposition.Unavailable || s.Store.Identities.ContainsKey(c.UserName) || s.Store.Containers.ContainsKey(c.UserName))
                throw new ShellRefusal($"E5107-03: a credential for \"{c.UserName}\" exists already.");
            var container = s.Store.DigidCredentials[c.URI + "#" + c.UserName] = KeyContainer.Create(c.UserName, c.Password);
            Open(s, container, c.Password);
            return Digid(c, s);
        }

        [Request("digid-open")]
        static object DigidOpen(ChatStatusCommand c, Session s)
        {
            Open(s, DigidCredential(c, s), c.Password);
            return Digid(c, s);
        }

        /// <summary>Logs the opened DigiD identity in at the repository and mounts its inventory.</summary>
        [Request("digid-login")]
        static object DigidLogin(ChatStatusCommand c, Session s)
        {
            DigidCredential(c, s);
            if (!s.Opened.Contains(c.UserName))
                throw new ShellRefusal($"E5107-04: the DigiD credential of \"{c.UserName}\" was not opened.");
            Login(s, c.UserName, c.Repository ?? s.Store.Identities[c.UserName].RepositoryURI
                ?? throw new ShellRefusal("E5103-02: no repository was chosen for the session."));
            s.IsInventoryMounted = true;
            return Status(s);
        }

        #endregion
        #region identities and credentials

        /// <summary>The identities opened in this session, with the actions on them.</summary>
        [Request("principal-listing")]
        static object PrincipalListing(ChatStatusCommand c, Session s) => new object[]
        {
            new SecurityStatusCollection { Results = s.Opened.Select(u => s.Store.Identities[u]).ToList() },
            new ActionMenuCommandList { Items = new List<object> { new ActionCommandIDList { SList = "PrincipalOpen;CredentialExport" } } },
        };

        /// <summary>The identity of "@/contacts/&lt;UPN&gt;" (or the signed-in one).</summary>
        static SecurityStatusResult Identity(Session s, string path)
        {
            var upn = path == null ? s.ActiveUPN : path.StartsWith("@/contacts/") ? path.Substring("@/contacts/".Length) : null;
            return upn != null && s.Opened.Contains(upn) ? s.Store.Identities[upn]
                : throw new ShellRefusal($"E5108-01: no identity of \"{path ?? "the session"}\" is open here.");
        }

        static CredentialStatus Credential(Session s, SecurityStatusResult identity) => new CredentialStatus
        {
            UPN = identity?.UserName,
            HasPrivateKey = identity?.HasPrivateKey ?? false,
            WorkspaceURI = identity == null ? null : "@/contacts/" + identity.UserName,
            Certificate = identity == null ? null : new CertificateStatus { KeyIdentifier = identity.KeyID, SubjectName = "CN=" + identity.CommonName },
            CanExport = identity?.HasPrivateKey ?? false,
            CanImport = true,
        };

        /// <summary>The credential of the path's identity; none when nobody is signed in (before an import).</summary>
        [Request("credential-status")]
        static object CredentialState(SecurityCommand c, Session s) =>
            Credential(s, c.LogicalPath == null && s.ActiveUPN == null ? null : Identity(s, c.LogicalPath));

        /// <summary>
        /// Exports the identity's key protected by the transfer code the user chose (sent as the
        /// password); on another device (or browser) the code and the UPN import it.
        /// </summary>
        [Request("user-export")]
        static object UserExport(SecurityCommand c, Session s)
        {
            var identity = Identity(s, c.LogicalPath);
            if (string.IsNullOrEmpty(c.Password))
                throw new ShellRefusal("E5108-02: a transfer code is needed to export a credential.");
            using var key = X509CertificateLoader.LoadPkcs12(s.Store.OpenedKeys.GetValueOrDefault((s.ID, identity.UserName))
                ?? throw new ShellRefusal($"E5108-05: the key of \"{identity.UserName}\" was not opened in this session."), null, X509KeyStorageFlags.Exportable);
            var repository = s.Repository ?? identity.RepositoryURI;
            s.Store.CredentialTransfers[identity.UserName] = (key.Export(X509ContentType.Pkcs12, c.Password), repository);
            return new CredentialExportResult { TransferCode = c.Password, RepositoryLocation = repository };
        }

        /// <summary>
        /// Opens the credential the UPN (UserName) exported with its transfer code and keeps it as
        /// the key container of that name, protected by the password; its identity is then open in
        /// this session.
        /// </summary>
        [Request("user-import")]
        static object UserImport(SecurityCommand c, Session s)
        {
            if (c.UserName == null || !s.Store.CredentialTransfers.TryGetValue(c.UserName, out var transfer))
                throw new ShellRefusal($"E5108-03: no credential of \"{c.UserName}\" was exported.");
            X509Certificate2 key;
            try { key = X509CertificateLoader.LoadPkcs12(transfer.Content, c.TransferCode, X509KeyStorageFlags.Exportable); }
            catch (CryptographicException) { throw new ShellRefusal($"E5108-04: the transfer code does not open the credential of \"{c.UserName}\"."); }
            using (key)
            {
                var container = new KeyContainer { Name = c.UserName, Content = key.Export(X509ContentType.Pkcs12, c.Password) };
                var identity = Open(s, container, c.Password, transfer.Repository);
                s.Store.Containers[c.UserName] = container;
                return Credential(s, identity);
            }
        }

        #endregion
    }
}
