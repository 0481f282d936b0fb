// Stands in for the DORLERIA workspace of the shell running "chat": the in-memory store, one per
// server, and the session of each browser. Records are the client's own data classes where it has
// them; requests read and change them through the handlers (Handlers.cs).
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Applications.Chat.Data;
using Applications.Chat.Data.Wallet;
using DORLERIA.Collections.Abstract;
using DORLERIA.Security.Data;

namespace DORLERIA.Shell
{
    /// <summary>
    /// A key container: a PKCS#12 file held in memory, its certificate naming the identity.
    /// </summary>
    public class KeyContainer
    {
        public string Name;
        public string Kind = "pfx";
        public byte[] Content;

        /// <summary>
        /// Creates a self-signed certificate with a new key for the user name, protected by the
        /// password.
        /// </summary>
        public static KeyContainer Create(string name, string password)
        {
            using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
            var request = new CertificateRequest(new X500DistinguishedName("CN=" + name), key, HashAlgorithmName.SHA256);
            request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
            using var certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddYears(2));
            return new KeyContainer { Name = name, Content = certificate.Export(X509ContentType.Pfx, password) };
        }

        /// <summary>
        /// Throws CryptographicException when the password does not open the container.
        /// </summary>
        public X509Certificate2 Open(string password) => X509CertificateLoader.LoadPkcs12(Content, password);
    }

    /// <summary>
    /// A workspace item: content addressed by its path.
    /// </summary>
    public partial class Item
    {
        public string ContentType;
        public byte[] Content;
        public string Owner;
        public DateTime ChangeTime = DateTime.UtcNow;
    }

    /// <summary>
    /// What one browser (cookie) holds: the identities it opened, who is signed in, where.
    /// </summary>
    public class Session
    {
        public string ID;
        public Store Store;
        public readonly HashSet<string> Opened = new HashSet<string>();
        public string ActiveUPN;
        public string HomeRepository;
        public string Repository;
        public bool IsInventoryMounted;
        public string ClientState;
    }

    public partial class Store : ICollectionManagerClients
    {
        public string SecurityDirectory = "memory:/keys";
        public readonly List<AuthenticationProvider> Providers = new List<AuthenticationProvider>
        {
            new AuthenticationProvider { Key = "pfx", Method = "pfx", Header = "Key container (PFX file)", Logo = "&#x1F511;" },
        };
        /// <summary>
        /// The login kept by a session-login with SaveSettings, used by session-try-autologin.
        /// </summary>
        public AuthenticationSettings SavedLogin;

        public readonly Dictionary<string, Session> Sessions = new Dictionary<string, Session>();
        public readonly Dictionary<string, KeyContainer> Containers = new Dictionary<string, KeyContainer>();
        /// <summary>Identities by UPN.</summary>
        public readonly Dictionary<string, SecurityStatusResult> Identities = new Dictionary<string, SecurityStatusResult>();
        /// <summary>Known repositories by location; those not connected are advertised.</summary>
        public readonly Dictionary<string, RepositoryConnectionStatus> Repositories = new Dictionary<string, RepositoryConnectionStatus>();
        /// <summary>Workspace items by path, and the collections mounted in it by URI.</summary>
        public readonly Dictionary<string, Item> Items = new Dictionary<string, Item>();
        public readonly Dictionary<string, CollectionStatus> Collections = new Dictionary<string, CollectionStatus>();
        /// <summary>Contacts by UPN, messages by publication identifier, accounts by URI, transfers by block key.</summary>
        public readonly Dictionary<string, ContactRecord> Contacts = new Dictionary<string, ContactRecord>();
        public readonly Dictionary<string, MessageHeader> Messages = new Dictionary<string, MessageHeader>();
        public readonly Dictionary<string, AccountInfo> Accounts = new Dictionary<string, AccountInfo>();
        public readonly Dictionary<string, TransferStatus> Transfers = new Dictionary<string, TransferStatus>();

        public readonly HashSet<string> TraceFlags = new HashSet<string>();

        public event EventHandler<ClientStatusEventArgs> ClientStatusReported;
        /// <summary>Raised with the URI of a changed item; the websockets pass it on.</summary>
        public event Action<string> Changed;

        public Session GetSession(string id)
        {
            if (!Sessions.TryGetValue(id, out var session))
                Sessions[id] = session = new Session { ID = id, Store = this };
            return session;
        }

        public void ReportClientStatus(Session session, string state)
        {
            session.ClientState = state;
            ClientStatusReported?.Invoke(this, new ClientStatusEventArgs { SessionState = state });
        }

        public void Change(string uri)
        {
            Touched[Normalize(uri)] = DateTime.UtcNow;
            Changed?.Invoke(uri);
        }

        public RepositoryConnectionStatus Advertise(string location, string name)
        {
            if (!Repositories.TryGetValue(location, out var status))
                Repositories[location] = status = new RepositoryConnectionStatus { Location = location, DisplayName = name };
            return status;
        }

        /// <summary>
        /// Connects a repository by its absolute URI (nothing outside is contacted): known from then
        /// on, connected as the given user.
        /// </summary>
        public RepositoryConnectionStatus Connect(string location, string user)
        {
            if (!Uri.TryCreate(location, UriKind.Absolute, out var uri))
                throw new ShellRefusal($"E5102-01: repository location \"{location}\" is not an absolute URI.");
            var status = Advertise(location, uri.Host + uri.AbsolutePath.TrimEnd('/'));
            if (!status.IsConnected || status.ConnectedAs != user)
            {
                status.IsConnected = true;
                status.ConnectedAs = user;
                status.Owner ??= user;
                status.SessionIdentifier = Guid.NewGuid().ToString("N");
            }
            return status;
        }
    }

    /// <summary>
    /// A refused request; its message goes back as an error item.
    /// </summary>
    public class ShellRefusal : Exception
    {
        public ShellRefusal(string message) : base(message)
        {
        }
    }
}
