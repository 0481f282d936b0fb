/*
 * Hosts a DORLERIA shell inside the MAUI app as a singleton state machine and shows the shell's
 * web UI through the bindable Source property. Initialize prepares network tracing, the object
 * factory, logging, optional log forwarding and a TLS certificate callback, while Start only
 * queues a StartEvent. From Initial the program enters Starting, which runs RunShell on a
 * background task. RunShell queues a ShellReadyEvent, which leads to Configuring and points Source
 * at the shell server. The first client status report then moves it to Running and connects
 * repositories. An ErrorEvent in any state except Failed leads to Failed, which shows an error
 * page built from an embedded HTML template.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DORLERIA;
using DORLERIA.Collections.Abstract;
using DORLERIA.Shell;
using Common;
using Common.IO;
using Common.Logging;
using Common.Stateful;
using Communication.Server.HTTP.Implementation.Server;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Tools.Build;
using SQL2DB.Interop;

namespace QUAREVO;

internal class QUAREVOProgram : StatefulObject, INotifyPropertyChanged {
	/// <summary>
	/// Lifecycle states: Starting while RunShell works, Configuring once the shell is ready,
	/// Running after the first client status report, and Failed, which carries the exception shown
	/// on the error page.
	/// </summary>
	private class Starting : StateBase;
	private class Configuring : StateBase;
	private class Running : StateBase;
	private class Failed : StateBase {
		public Exception Error { get; }
		public Failed(Exception error) {
			Error = error;
		}
	}

	/// <summary>
	/// Events are queued through QueueEvent and handled by the handlers registered in the
	/// constructor; ShellReadyEvent and ErrorEvent come from RunShell, and ClientStatusEvent wraps
	/// the workspace's ClientStatusReported.
	/// </summary>
	private class StartEvent : EventBase;
	private class ShellReadyEvent : EventBase {
		public DORLERIAShellProgram Shell { get; }
		public ShellReadyEvent(DORLERIAShellProgram shell) {
			Shell = shell;
		}
	}
	private class ClientStatusEvent : EventBase {
		public ClientStatusEventArgs Arguments { get; }
		public ClientStatusEvent(ClientStatusEventArgs args) {
			Arguments = args;
		}
	}
	private class ErrorEvent : EventBase {
		public readonly Exception Error;
		public ErrorEvent(Exception error) {
			Error = error;
		}
	}

	/// <summary>
	/// LocalIP is the first IPv4 address of the adapter with id wlan0, or null when there is no
	/// such adapter or address.
	/// </summary>
	public class WifiSettings {
		public IPAddress LocalIP;
	}

	public bool EnableServerCertficate { get; set;}
	public bool EnableApplicationDebugging { get; set;}
	public bool EnableRemoteShell { get; set;}

	/// <summary>
	/// ValidateWifiSettings runs on the first read of Wifi, and its result is reused afterwards.
	/// </summary>
	private readonly Lazy<WifiSettings> _wifi;

	static readonly Lazy<QUAREVOProgram> _instance = new(new QUAREVOProgram());
	public static QUAREVOProgram Instance => _instance.Value;
	public bool IsConfiguring => State is Configuring;

	/// <summary>
	/// Static and shared, so it is guarded by a lock in CertificateCheck; it only records which
	/// certificate hashes have already been warned about.
	/// </summary>
	static readonly HashSet<string> _acceptedcertificates = new();

	public ApplicationParameters Parameters { get; }

	protected DORLERIAShellProgram Shell { get; set; }
	private WebViewSource _source;

	/// <summary>
	/// Bound by the WebView; assigning it raises PropertyChanged on the main thread through
	/// SetSource.
	/// </summary>
	public WebViewSource Source {
		get => GetSource();
		set => SetSource(value);
	}

	/// <summary>
	/// GetDefaultParameters never sets LogServer, so log forwarding stays off unless the parameters
	/// are changed before Initialize.
	/// </summary>
	public string LogServer => Parameters.LogServer;

	public WifiSettings Wifi => _wifi.Value;

	public event PropertyChangedEventHandler PropertyChanged;
	public event EventHandler NavigateBack;
	public event EventHandler StateChanged;

	/// <summary>
	/// The splash page is assigned last, so Source is never null after construction; at that point
	/// no PropertyChanged subscriber exists yet, so nothing is dispatched.
	/// </summary>
	private QUAREVOProgram() {
		Parameters = GetDefaultParameters();

		AddHandler<StartEvent>(ProcessStart);
		AddHandler<ShellReadyEvent>(ProcessShellReady);
		AddHandler<ClientStatusEvent>(ProcessClientStatus);
		AddHandler<ErrorEvent>(ProcessError);

		_wifi = new Lazy<WifiSettings>(ValidateWifiSettings);

		NavigateToSplashScreen();
	}

	protected override bool ShowEvents => ClassTrace.IsTraceEnabled(typeof(Diagnostics.CubeMauiEventsTraceFlag));
	protected bool ShowNetwork => ClassTrace.IsTraceEnabled(typeof(Diagnostics.CubeMauiNetworkTraceFlag));

	/// <summary>
	/// Builds one Verbose log entry listing every adapter and its unicast addresses; it is called
	/// only after the HTTP follower is attached, so the entry also reaches the log server.
	/// </summary>
	static private void TraceNetworkConfiguration() {
		var builder = new StringBuilder();
		var interfaces = NetworkInterface.GetAllNetworkInterfaces();

		builder.AppendLine($"M4470-03: network configuration:");
		foreach (var n in interfaces) {
			builder.AppendLine($"M4470-03: adapter {n.Id} {n.Name}:");
			foreach (var u in n.GetIPProperties().UnicastAddresses) {
				builder.AppendLine($"- {u.Address}");
			}
		}

		Log.Create(LogSeverity.Verbose)
			.WithHeader("M4582-07: QUAREVO client host startup information:")
			.WithData((object)builder)
			.Submit();
	}

	/// <summary>
	/// Defaults to loopback port 11901; Repository and TraceFlags stay null, so RunShell sets no
	/// trace flags and ConnectRepositories connects nothing.
	/// </summary>
	static ApplicationParameters GetDefaultParameters() {
		var assembly = typeof(DORLERIAShellProgram).Assembly;
		return new ApplicationParameters {
			ServerAddress = "127.0.0.1", ServerPort = "11901",
		};
	}

	private WifiSettings ValidateWifiSettings() {
		WifiSettings result = new WifiSettings();

		var wifi =
			NetworkInterface.GetAllNetworkInterfaces()
			.Where(a => a.Id == "wlan0")
			.FirstOrDefault();

		if(wifi != null) {
			var properties = wifi.GetIPProperties();

			result.LocalIP = properties.UnicastAddresses
				.Select(u => u.Address)
				.Where(u => u.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
				.FirstOrDefault();
		}

		return result;
	}

	/// <summary>
	/// InitializeLog runs before InitializeLogForwarding, so the follower is added to a context
	/// that already has its application name and minimum severity.
	/// </summary>
	public void Initialize() {
		InitializeNetwork();
		InitializeObjectFactory();
		InitializeLog();
		InitializeLogForwarding();
		InitializeServicePoint();
	}

	/// <summary>
	/// Only queues the event: from Initial this starts the shell, from Running it reloads the
	/// server URL into Source, and in any other state it is reported as unhandled.
	/// </summary>
	public void Start() {
		QueueEvent(new StartEvent());
	}

	/// <summary>
	/// Only "back" is recognised and raises NavigateBack with null event args; every other command
	/// only logs a warning.
	/// </summary>
	public void Navigate(string command) {
		Trace(true, $"U4707-07: @Navigate {command} ...");

		switch(command) {
		case "back":
			NavigateBack?.Invoke(this, null);
			break;
		default:
			Warning(true, $"U4707-07: @Navigate {command} was not supported.");
			break;
		}
	}

	/// <summary>
	/// Writes per-adapter traces, and only when the network trace flag is enabled.
	/// </summary>
	private void InitializeNetwork() {
		if(ShowNetwork) {
			var interfaces = NetworkInterface.GetAllNetworkInterfaces();

			foreach(NetworkInterface n in interfaces) {
				Trace(ShowNetwork, $"M4470-03: platform adapter {n.Id} {n.Name} STATUS");
				foreach (var u in n.GetIPProperties().UnicastAddresses)
				{
					Trace(ShowNetwork, $"- {u.Address}");
				}
			}
		}
	}

	/// <summary>
	/// The predefined assemblies are set to this app's assembly and the Common assembly before the
	/// factory loads and installs them.
	/// </summary>
	private void InitializeObjectFactory() {
		var commonassembly = typeof(Common.Log).Assembly;
		Common.CommonAssemblyManager.Instance.PredefinedAssemblies = new Assembly[] { this.GetType().Assembly, commonassembly };
		ObjectFactorySetup.LoadAssemblies(null);
		ObjectFactorySetup.Install();
	}

	private void InitializeLog() {
		Log.DefaultMinimumSeverity = LogSeverity.Information;
		LogContext.Default.MinimumSeverity = LogSeverity.Information;
		LogContext.Default.Application = "CatChat";
	}

	/// <summary>
	/// Runs only when LogServer is set; a failure is logged and swallowed, so startup goes on
	/// without forwarding.
	/// </summary>
	private void InitializeLogForwarding() {
		if(LogServer != null) {
			try {
				Log.Debug("R4474-13: log forward to {0} ...", LogServer);
				var logForwarder = new HttpLogMessageForwarder(LogServer);
				LogContext.Default.AddFollower(logForwarder);
				Log.Debug("R4474-13: log forwarding to {0} enabled.", LogServer);

				TraceNetworkConfiguration();
			}
			catch(Exception ex) {
				Log.CreateError()
					.WithHeader("E4474-12: network log setup error:")
					.WithData(ex)
					.Submit();
			}
		}
	}

	/// <summary>
	/// Logs a warning when the library is not detected, yet still calls VdbClose(0), so an
	/// unloadable library throws here; the outcome becomes one entry, at Error with the exception
	/// message or at Information with "OK".
	/// </summary>
	private void InitializeNativeLibraries() {
		Exception error = null;

		// library check
		Trace(true, "Q5113-12: database library (libdb) check ...");
		try {
			var helper = new LibraryDetector() { InstallFileName = "db", LibraryVersionRequired = LibrarySettings.LibraryVersionRequired };

			if(!helper.Detect()) {
				Warning(true, "Q5113-12: database library was not detected.");
			}
			else {
				Trace(true, "Q5113-12: database library found.");
			}

			//NB: explicit db function call to check that the lib is loadable!
			VirtualMachine.VdbClose(0);
		}
		catch(Exception ex) {
			error = ex;
		}

		Log.Create(error != null ? LogSeverity.Error : LogSeverity.Information)
			.WithHeader("Q5113-12: database library: " + (error?.Message ?? "OK"))
			.WithExceptionData(error)
			.Submit();
	}

	/// <summary>
	/// After the base handling, each state runs its entry action, and StateChanged is raised with
	/// null args on every entry.
	/// </summary>
	protected override void OnEnterState(StateBase snew) {
		base.OnEnterState(snew);

		switch(snew) {
		case Starting: {
				Task.Factory.StartNew(RunShell);
			}
			break;
		case Configuring: {
				// Shell was assigned by RunShell before it queued ShellReadyEvent, and its Server
				// must be an HttpServer00Abstract for this cast to succeed.
				SetSourceUrl(((HttpServer00Abstract)Shell.Server).Location);
			}
			break;
		case Running: {
			}
			break;
		case Failed s: {
				NavigateToErrorPage(s.Error);
			}
			break;
		}

		StateChanged?.Invoke(this, null);
	}

	private void ProcessStart(StartEvent e) {
		switch(State) {
		case Initial: {
				SetState(new Starting());
			}
			break;
		case Running: {
				SetSourceUrl(((HttpServer00Abstract)Shell.Server).Location);
			}
			break;
		default: {
				ReportUnhandledEvent(e);
			}
			break;
		}
	}

	/// <summary>
	/// The shell in the event is only traced; the Shell property was already set by RunShell.
	/// </summary>
	private void ProcessShellReady(ShellReadyEvent e) {
		switch(State) {
		case Starting: {
				Trace(true, $"M4577-09: using shell [" + e.Shell?.ToString() + "] ...");
				SetState(new Configuring());
			}
			break;
		default: {
				ReportUnhandledEvent(e);
			}
			break;
		}
	}

	/// <summary>
	/// The first status report in Configuring switches to Running; further reports while Running
	/// are ignored silently, and those in other states are reported as unhandled.
	/// </summary>
	private void ProcessClientStatus(ClientStatusEvent e) {
		switch(State) {
		case Configuring: {
				SetState(new Running());
				ConnectRepositories()
					.ContinueWith(t => {
						// t.Exception is the AggregateException of a faulted task and is null when
						// ConnectRepositories completed normally.
						var error = t.Exception;
						if(error != null) {
							Warning(true, $"W4579-07: repository connecting failed: {error.Message}", error);
						}
						else {
							Trace(true, $"M4579-08: repository connecting completed.");
						}
					});
			}
			break;
		default: {
				if(State is not Running) {
					ReportUnhandledEvent(e);
				}
			}
			break;
		}
	}

	/// <summary>
	/// The first error wins: any state except Failed enters Failed, and later errors are only
	/// reported as unhandled.
	/// </summary>
	private void ProcessError(ErrorEvent e) {
		switch(State) {
		default: {
				if(State is not Failed) {
					SetState(new Failed(e.Error));
				}
				else {
					ReportUnhandledEvent(e);
				}
			}
			break;
		}
	}

	private void InitializeServicePoint() {
		ServicePointManager.ServerCertificateValidationCallback += CertificateCheck;
	}

	private bool CertificateCheck(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
		if(sslPolicyErrors == SslPolicyErrors.None) {
			return true;
		}

		// accept untrusted certificates of the local host server only
		if(certificate == null || !(sender is HttpWebRequest request && request.RequestUri != null && request.RequestUri.IsLoopback)) {
			return false;
		}

		// The callback can run for several requests at once, and HashSet is not thread-safe.
		lock(_acceptedcertificates) {
			var certhash = certificate.GetCertHashString();

			if(_acceptedcertificates.Add(certhash)) {
				Warning(true, $"W4498-07: MAUI accept certificate {StringExtensions.Quote(certificate.Subject)} ({certhash}).");
			}
		}

		return true;
	}

	/// <summary>
	/// Runs on a background task. Shell is assigned first so that later state handlers can reach
	/// it, and ShellReadyEvent is queued only after command line, trace and client setup are done.
	/// Any exception logs a warning and queues an ErrorEvent, which leads to Failed.
	/// </summary>
	private void RunShell() {
		try {
			var shell = new DORLERIAShellProgram();
			this.Shell = shell;

			shell.Verbose = true;
			shell.DisableLibraryDetection = true;

			// NB: HACK to allow client connection to local host server with self-signed certificate
			shell.CertificateValidator.AcceptAll = true;

			// configure server certificate
			if (EnableServerCertficate) {
				// Loaded from the embedded localhost_4475.pfx resource only when
				// EnableServerCertficate is set.
				X509Certificate2 serverCert =
					GetLocalhostCertificate();

				shell.ServerCertificate = serverCert;
				Trace(true, $"M4498-06: localhost certificate {shell.ServerCertificate.GetCertHashString()}", ObjectDebugFormatter.ToDebugString(new { subject = serverCert.Subject, hash = serverCert.GetCertHashString() }));
			}
			else {
				Trace(true, $"M4498-06: localhost certificate NOT set.");
			}

			// These parameters are copied into the shell before RunCmdl is called.
			shell.CommandLineParameters.ProjectDirectory = Parameters.ProjectDirectory;
			shell.CommandLineParameters.ServerClass = Parameters.ServerClass;
			shell.CommandLineParameters.ServerAddress = Parameters.ServerAddress;
			shell.CommandLineParameters.ServerPort = Parameters.ServerPort;

				// NB: as launched as external process, the application will not run in debug mode
			if (EnableApplicationDebugging) {
				shell.CommandLineParameters.DebugOption = "app-debug";
			}

				// NB: enable remote user interface via RSH
			if(EnableRemoteShell) {
				shell.CommandLineParameters.EnableRemoteShell = "1";
			}

			string line;
			line = $"-v --background -a chat --rsh";
			shell.RunCmdl(line);

			// application trace setup
			var traceflags = SplitSeparatedList(Parameters.TraceFlags);

			foreach(string tf in traceflags) {
				shell.Execute("trace " + tf);
			}

			// application client setup
			if(shell.Workspace is ICollectionManagerClients mc) {
				mc.ClientStatusReported += OnClientStatusReported;
			}

			QueueEvent(new ShellReadyEvent(shell));
		}
		catch (Exception ex) {
			Warning(true, $"W4577-05: application host initialization error: {ex.Message}", ex);
			QueueEvent(new ErrorEvent(ex));
		}
	}

	private void OnClientStatusReported(object sender, ClientStatusEventArgs args) {
		QueueEvent(new ClientStatusEvent(args));
	}

	/// <summary>
	/// Sends one "connect" command per semicolon-separated entry without trimming or dropping empty
	/// entries, so "a;;b" also sends "connect " with an empty argument. It never awaits real work,
	/// so the commands run on the caller's thread, and an exception from Execute faults the
	/// returned task instead of escaping.
	/// </summary>
	private async Task ConnectRepositories() {
		var rep = Parameters.Repository;

		if(rep != null && !string.IsNullOrWhiteSpace(rep)) {
			var repositories = rep.Split(';');

			foreach(var r in repositories) {
				Trace(true, $"U4577-07: connecting to {StringExtensions.Quote(r)} ...");
				Shell.Execute("connect " + r);
			}
		}

		await Task.FromResult(0);
	}

	private Microsoft.Maui.Controls.WebViewSource GetSource() {
		return _source;
	}

	private void SetSource(WebViewSource source) {
		_source = source;
		TriggerPropertyChanged(nameof(Source));
	}

	/// <summary>
	/// Assigning through Source, rather than _source, is what raises PropertyChanged.
	/// </summary>
	private void SetSourceUrl(string location) {
		var xlocation = location;
		Trace(true, $"M4497-11: using [Source] {StringExtensions.Quote(location)} ({xlocation}) ...");
		Source = new UrlWebViewSource { Url = location };
	}

	private void NavigateToSplashScreen() {
		Trace(true, $"R4577-03: @NavigateToSplashScreen ...");
		Source = MakeDataURI("<div><em>loading application ...</em></div>");
	}

	/// <summary>
	/// The HTML is percent-escaped into a data URI, so "&lt;div&gt;" becomes "%3Cdiv%3E".
	/// </summary>
	private UrlWebViewSource MakeDataURI(string htmltext) {
		return new UrlWebViewSource { Url = "data:text/html," + Uri.EscapeDataString(htmltext) };
	}

	/// <summary>
	/// Fills ${Name} placeholders in the embedded ErrorScreen.html. Only ${ErrorSummary} is
	/// replaced, by the pruned error's summary; any other tag, such as ${Title}, is kept as
	/// written.
	/// </summary>
	private void NavigateToErrorPage(Exception error) {
		error = error.PruneToSignificant();

		string html;
		using(var res = this.GetType().Assembly.GetResourceStream("ErrorScreen.html")) {
			using(var reader = new StreamReader(res, Encoding.UTF8)) {
				html = reader.ReadToEnd();
			}
		}

		html = (new Regex(@"\$\{(?<tag>\w+)\}")).Replace(html, m => {
			var tag = m.Value;

			// Groups[1] is the named group "tag", since the pattern has no unnamed groups.
			switch(m.Groups[1].Value) {
			case "ErrorSummary": {
					tag = error.ToSummaryString();
				}
				break;
			}

			return tag;
		});

		Source = new HtmlWebViewSource { Html = html };
		TriggerPropertyChanged(nameof(Source));
	}

	/// <summary>
	/// The handler is copied once and invoked asynchronously on the main thread; with no subscriber
	/// nothing is queued.
	/// </summary>
	private void TriggerPropertyChanged(string pname) {
		// avoid maui thread pool errors on the android platform
		var handler = PropertyChanged;
		if(handler != null) {
			MainThread.BeginInvokeOnMainThread(() => {
				handler.Invoke(this, new PropertyChangedEventArgs(pname));
			});
		}
	}

	private X509Certificate2 GetLocalhostCertificate() {
		var cert = GetCertificateFromResource("localhost_4475.pfx");
		Trace(true, $"M4576-03: using localhost certificate {StringExtensions.Quote(cert.Subject)}.");

		return cert;
	}

	/// <summary>
	/// Loads the quasadex.maui.core assembly by name and copies the resource stream into memory,
	/// because the certificate is built from a byte array.
	/// </summary>
	public X509Certificate2 GetCertificateFromResource(string resname) {
		// open certificate resource ...
		var asm = Assembly.Load("quasadex.maui.core");

		X509Certificate2 result;
		using(Stream stream = asm.GetResourceStream(resname)) {
			using (var ms = new MemoryStream()) {
				stream.CopyTo(ms);
				result = new X509Certificate2(ms.ToArray(), @"<certificate-password>");
			}
		}

		return result;
	}

	/// <summary>
	/// Splits on ';', trimming and dropping empty entries, so " a ; ;b " gives ["a", "b"]; null or
	/// whitespace input gives an empty array.
	/// </summary>
	private IEnumerable<string> SplitSeparatedList(string argument) {
		IEnumerable<string> result;
		if(argument != null && !string.IsNullOrWhiteSpace(argument)) {
			result = argument.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
		}
		else {
			result = Array.Empty<string>();
		}

		return result;
	}
}
