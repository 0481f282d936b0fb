// Stands in for the DORLERIA shell program running the app "chat": its command line, the shell
// commands, and the members the QUAREVO host calls; the server is ShellServer over the Store, which
// is the shell's workspace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

using DORLERIA.Collections.Abstract;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace DORLERIA.Collections.Abstract
{
    public interface ICollectionManagerClients
    {
        event EventHandler<ClientStatusEventArgs> ClientStatusReported;
    }

    public class ClientStatusEventArgs : EventArgs
    {
        /// <summary>The state the client reported ("Authenticated", "Anonymous", ...).</summary>
        public string SessionState { get; set; }
    }
}

namespace DORLERIA.Shell
{
    public class CertificateValidator
    {
        /// <summary>Accepts any certificate of a server the shell connects to (it connects to none here).</summary>
        public bool AcceptAll { get; set; }
    }

    public class CommandLineParameters
    {
        /// <summary>ProjectDirectory, when set, is the folder of the published browser app.</summary>
        public string ProjectDirectory;
        public string ServerClass;
        public string ServerAddress;
        public string ServerPort;
        public string DebugOption;
        public string EnableRemoteShell;
    }

    public class DORLERIAShellProgram
    {
        public bool Verbose { get; set; }
        public bool DisableLibraryDetection { get; set; }
        public CertificateValidator CertificateValidator { get; } = new CertificateValidator();
        public X509Certificate2 ServerCertificate { get; set; }
        public CommandLineParameters CommandLineParameters { get; } = new CommandLineParameters();
        public Store Workspace { get; } = new Store();
        public ShellServer Server { get; private set; }

        public static void Main(string[] args) => new DORLERIAShellProgram().Run(args);

        public void RunCmdl(string line) => Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));

        /// <summary>
        /// Takes the shell options -v, --background, -a &lt;app&gt; and --rsh; the other arguments
        /// (--urls, --ClientRoot ...) go to ASP.NET Core. Without --background it serves until
        /// shut down.
        /// </summary>
        public void Run(string[] args)
        {
            var background = false;
            var rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "-v": Verbose = true; break;
                    case "--background": background = true; break;
                    case "--rsh": CommandLineParameters.EnableRemoteShell = "1"; break;
                    case "-a":
                        if (++i == args.Length || args[i] != "chat")
                            throw new ArgumentException($"E5100-04: application \"{(i < args.Length ? args[i] : "")}\" is not available, this shell runs \"chat\".");
                        break;
                    default: rest.Add(args[i]); break;
                }
            }
            var builder = WebApplication.CreateBuilder(rest.ToArray());
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            var p = CommandLineParameters;
            if (p.ServerAddress != null || p.ServerPort != null)
                builder.WebHost.UseUrls($"{(ServerCertificate != null ? "https" : "http")}://{p.ServerAddress ?? "127.0.0.1"}:{p.ServerPort ?? "11901"}");
            if (ServerCertificate != null)
                builder.WebHost.ConfigureKestrel(k => k.ConfigureHttpsDefaults(h => h.ServerCertificate = ServerCertificate));
            var root = p.ProjectDirectory ?? builder.Configuration["ClientRoot"]
                ?? typeof(DORLERIAShellProgram).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ClientRoot").Value;
            Server = new ShellServer(builder.Build(), Workspace, root) { Verbose = Verbose };
            Server.Start();
            if (!background)
                Server.WaitForShutdown();
        }

        /// <summary>
        /// "trace &lt;flag&gt;" switches on the request trace; "connect &lt;URI&gt;" connects a
        /// repository.
        /// </summary>
        public void Execute(string line)
        {
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            lock (Workspace)
            {
                switch (words.FirstOrDefault())
                {
                    case "trace" when words.Length == 2: Workspace.TraceFlags.Add(words[1]); break;
                    case "connect" when words.Length == 2: Workspace.Connect(words[1], null); break;
                    default: throw new ArgumentException($"E5100-05: shell command \"{line}\" is not supported.");
                }
            }
        }
    }
}
