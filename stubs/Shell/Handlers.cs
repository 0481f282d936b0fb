// Stands in for the request handlers of the shell's app "chat". Each request kind (command class
// and its Action, or its ResultRequested) is one method marked [Request("kind")] taking the command
// and the session; it returns the result item(s) or throws ShellRefusal. To add a request, add such
// a method to this partial class, in this file or another.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Applications.Chat.Data;
using Common;
using DORLERIA.Security.Data;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Errors;

namespace DORLERIA.Shell
{
    [AttributeUsage(AttributeTargets.Method)]
    public class RequestAttribute : Attribute
    {
        public string Kind { get; }

        public RequestAttribute(string kind)
        {
            Kind = kind;
        }
    }

    public static partial class Handlers
    {
        static readonly Dictionary<string, MethodInfo> _handlers = typeof(Handlers)
            .GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.IsDefined(typeof(RequestAttribute)))
            .ToDictionary(m => m.GetParameters()[0].ParameterType.Name + "/" + m.GetCustomAttribute<RequestAttribute>().Kind);

        /// <summary>
        /// "ChatStatusCommand/session-status": the class name and the command's Action (or
        /// ResultRequested).
        /// </summary>
        public static string KindOf(object command)
        {
            var type = command.GetType();
            var field = type.GetField("Action") ?? type.GetField("ResultRequested");
            return type.Name + "/" + field?.GetValue(command);
        }

        /// <summary>
        /// The result items of the command, or one error item when it is refused or fails.
        /// </summary>
        public static List<object> Dispatch(Session session, object command)
        {
            try
            {
                if (command == null || !_handlers.TryGetValue(KindOf(command), out var handler))
                    throw new ShellRefusal($"E5101-01: request {(command == null ? "(none)" : KindOf(command))} is not supported.");
                var result = handler.Invoke(null, new[] { command, session });
                return result is object[] items ? items.ToList() : new List<object> { result };
            }
            catch (Exception x)
            {
                var error = x;
                while (error is TargetInvocationException { InnerException: { } inner })
                    error = inner;
                return new List<object> { Error(error) };
            }
        }

        public static ErrorInfo Error(Exception x) => x is ShellRefusal
            ? new ExceptionErrorInfo { Message = x.Message }
            : new ExceptionErrorInfo { Message = "E5101-02: " + x.Message, TypeName = x.GetType().FullName, StackTrace = x.StackTrace };

        #region session

        static SessionStatusResult Status(Session s)
        {
            SecurityStatusResult identity = null;
            if (s.ActiveUPN != null)
                s.Store.Identities.TryGetValue(s.ActiveUPN, out identity);
            return new SessionStatusResult
            {
                ActiveUPN = s.ActiveUPN,
                DisplayName = identity?.CommonName,
                ContactURI = s.ActiveUPN == null ? null : "@/contacts/" + s.ActiveUPN,
                SecurityDirectory = s.Store.SecurityDirectory,
                IsInventoryAvailable = s.IsInventoryMounted,
                CanInventoryBeMounted = s.ActiveUPN != null && s.Repository != null,
                HomeRepositoryURI = identity?.RepositoryURI,
                DefaultRepositoryURI = s.Repository,
            };
        }

        static void Login(Session s, string upn, string repository)
        {
            s.Store.Connect(repository, upn);
            if (s.ActiveUPN != upn)
                s.IsInventoryMounted = false;
            s.Opened.Add(upn);
            s.ActiveUPN = upn;
            s.Repository = repository;
            s.Store.Identities[upn].RepositoryURI ??= repository;
        }

        [Request("session-status")]
        static object SessionStatus(ChatStatusCommand c, Session s) => Status(s);

        [Request("session-try-autologin")]
        static object SessionTryAutoLogin(ChatStatusCommand c, Session s)
        {
            var saved = s.Store.SavedLogin;
            if (s.ActiveUPN == null && saved != null)
            {
                Login(s, saved.KeyContainer, saved.RepositoryURI);
                s.Store.OpenedKeys[(s.ID, saved.KeyContainer)] = s.Store.OpenedKeys.FirstOrDefault(k => k.Key.UPN == saved.KeyContainer).Value;
            }
            return Status(s);
        }

        [Request("session-login")]
        static object SessionLogin(ChatStatusCommand c, Session s)
        {
            if (c.UserName == null || !s.Opened.Contains(c.UserName))
                throw new ShellRefusal($"E5103-01: identity \"{c.UserName}\" was not opened in this session.");
            var repository = c.Repository ?? s.HomeRepository ?? s.Store.Identities[c.UserName].RepositoryURI
                ?? throw new ShellRefusal("E5103-02: no repository was chosen for the session.");
            Login(s, c.UserName, repository);
            if (c.SaveSettings)
                s.Store.SavedLogin = new AuthenticationSettings { KeyContainer = c.UserName, RepositoryURI = repository };
            return Status(s);
        }

        [Request("inventory-mount")]
        static object InventoryMount(ChatStatusCommand c, Session s)
        {
            if (s.ActiveUPN == null || s.Repository == null)
                throw new ShellRefusal("E5103-03: no session login to mount the inventory of.");
            s.IsInventoryMounted = true;
            return Status(s);
        }

        [Request("session-logout")]
        static object SessionLogout(ChatStatusCommand c, Session s)
        {
            if (s.ActiveUPN != null && s.Store.SavedLogin?.KeyContainer == s.ActiveUPN)
                s.Store.SavedLogin = null;
            s.Opened.Clear();
            s.ActiveUPN = s.HomeRepository = s.Repository = null;
            s.IsInventoryMounted = false;
            return Status(s);
        }

        [Request("auth-service-listing")]
        static object AuthServiceListing(ChatStatusCommand c, Session s) =>
            new AuthenticationProviderListing { Providers = s.Store.Providers, Settings = s.Store.SavedLogin };

        #endregion
        #region key containers

        /// <summary>
        /// Opens the container with the password; its certificate names the identity, which the
        /// session may then log in as.
        /// </summary>
        static SecurityStatusResult Open(Session s, KeyContainer container, string password, string repository = null)
        {
            X509Certificate2 certificate;
            try { certificate = container.Open(password); }
            catch (CryptographicException) { throw new ShellRefusal($"E5104-04: the password does not open key container \"{container.Name}\"."); }
            using (certificate)
            {
                var upn = certificate.GetNameInfo(X509NameType.SimpleName, false);
                if (!s.Store.Identities.TryGetValue(upn, out var identity))
                    s.Store.Identities[upn] = identity = new SecurityStatusResult
                    {
                        UserName = upn,
                        CommonName = upn,
                        FileName = container.Name,
                        HasPrivateKey = certificate.HasPrivateKey,
                        KeyID = certificate.Extensions.OfType<X509SubjectKeyIdentifierExtension>().FirstOrDefault()?.SubjectKeyIdentifier ?? certificate.Thumbprint,
                        Disposition = certificate.SubjectName.Name == certificate.IssuerName.Name ? nameof(CertificateDisposition.SelfSigned) : nameof(CertificateDisposition.EndUser),
                        RepositoryURI = repository,
                    };
                s.Opened.Add(upn);
                s.Store.OpenedKeys[(s.ID, upn)] = certificate.Export(X509ContentType.Pkcs12);
                return identity;
            }
        }

        [Request("pfx-listing")]
        static object PfxListing(ChatStatusCommand c, Session s) => new SecurityContainerCollection
        {
            Containers = s.Store.Containers.Values.Select(k => new SecurityContainerResult { Name = k.Name, ContainerKind = k.Kind }).ToList()
        };

        [Request("pfx-open")]
        static object PfxOpen(ChatStatusCommand c, Session s)
        {
            if (c.UserName == null || !s.Store.Containers.TryGetValue(c.UserName, out var container))
                throw new ShellRefusal($"E5104-03: key container \"{c.UserName}\" was not found.");
            return Open(s, container, c.Password);
        }

        [Request("pfx-create")]
        static object PfxCreate(ChatStatusCommand c, Session s)
        {
            if (string.IsNullOrWhiteSpace(c.UserName))
                throw new ShellRefusal("E5104-01: a key container needs a name.");
            if (s.Store.Containers.ContainsKey(c.UserName) || s.Store.Identities.ContainsKey(c.UserName))
                throw new ShellRefusal($"E5104-02: key container \"{c.UserName}\" exists already.");
            var container = s.Store.Containers[c.UserName] = KeyContainer.Create(c.UserName, c.Password);
            return Open(s, container, c.Password, c.Repository);
        }

        #endregion
        #region repositories

        [Request("repository-listing")]
        static object RepositoryListing(ChatStatusCommand c, Session s) => new RepositoryCollection
        {
            Status = s.Store.Repositories.Values.Where(r => r.IsConnected || c.EnableAdvertisement).ToList(),
            Actions = new List<object> { new QUASADEX.Commands.Workspace.ActionCommandDescriptor { Identifier = "RepositoryConnect" } },
        };

        static RepositoryConnectionStatus Known(Session s, string location) =>
            location != null && s.Store.Repositories.TryGetValue(location, out var status) ? status
            : throw new ShellRefusal($"E5102-02: repository \"{location}\" is not known.");

        [Request("repository-status")]
        static object RepositoryStatus(ChatStatusCommand c, Session s)
        {
            try { return Known(s, c.Repository); }
            catch (ShellRefusal x) { return new RepositoryConnectionStatus { Location = c.Repository, Error = Error(x) }; }
        }

        [Request("repository-home")]
        static object RepositoryHome(ChatStatusCommand c, Session s)
        {
            var status = Known(s, c.Repository);
            s.HomeRepository = status.Location;
            return status;
        }

        [Request("repository-connect")]
        static object RepositoryConnect(ChatStatusCommand c, Session s) => s.Store.Connect(c.Repository, c.ConnectAs ?? s.ActiveUPN);

        #endregion
        #region descriptors

        /// <summary>
        /// The record type by full name (listings) or short name (property views); among short-name
        /// namesakes the one with column descriptors.
        /// </summary>
        static Type RecordType(string name) => typeof(ChatStatusCommand).Assembly.GetTypes()
            .Where(t => t.FullName == name || t.Name == name)
            .OrderBy(t => t.FullName == name ? 0 : 1)
            .ThenBy(t => Columns(t).Any() ? 0 : 1)
            .FirstOrDefault();

        static IEnumerable<(MemberInfo Member, ColumnDescriptorAttribute Column)> Columns(Type type) => type
            .GetMembers(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m is FieldInfo || m is PropertyInfo)
            .Select(m => (m, m.GetCustomAttribute<ColumnDescriptorAttribute>()))
            .Where(x => x.Item2 != null);

        /// <summary>
        /// Columns from the members' [ColumnDescriptor] in declaration order (the public fields of a
        /// type that marks none); a key column or a row command is shown by default like one marked
        /// show, a Hidden one is not.
        /// </summary>
        [Request("descriptor")]
        static object Descriptor(ChatStatusCommand c, Session s)
        {
            var type = RecordType(c.RecordType) ?? throw new ShellRefusal($"E5105-01: record type \"{c.RecordType}\" is not known.");
            var set = type.GetCustomAttribute<DataSetDescriptorAttribute>();
            var columns = Columns(type).Any() ? Columns(type) : type.GetFields().Select(f => (Member: (MemberInfo)f, Column: new ColumnDescriptorAttribute()));
            return new RecordSetDescriptor
            {
                Header = type.Name,
                DataSetName = set?.DataSetName,
                ViewMode = set?.ViewMode,
                EnableAutoGrid = set?.EnableAutoGrid ?? false,
                Columns = columns.OrderBy(x => x.Member.MetadataToken).Select(x => new QUASADEX.Commands.Database.ColumnDescriptor
                {
                    Name = x.Member.Name,
                    MemberPath = x.Member.Name,
                    Label = x.Column.Label,
                    CellTemplate = x.Column.CellTemplate ?? x.Column.Css,
                    CellStyle = x.Column.Css,
                    CellClassName = x.Column.Classes,
                    GridSection = x.Column.GridSection,
                    IsComputed = x.Column.IsComputed,
                    IsSortable = x.Column.IsSortable,
                    IsDetailHidden = x.Column.Hidden,
                    IsVisibleByDefault = (x.Column.IsVisibleByDefault || x.Column.IsKey || x.Column.IsRowCommand) && !x.Column.Hidden,
                    Width = x.Column.Width,
                    TextAlign = x.Column.TextAlign,
                    Position = x.Column.Position,
                }).ToList(),
            };
        }

        #endregion
    }
}
