// Stand-in for the maker's "Common" library (namespaces Common, Common.IO, Common.Logging): logging to followers,
// class trace flags, the object factory set-up and the helpers QUAREVO calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Common.Logging;

namespace Common {
	public enum LogSeverity { Verbose, Debug, Restraint, Information, Warning, Error }

	public static class Log {
		public static LogSeverity DefaultMinimumSeverity { get; set; } = LogSeverity.Information;

		public static LogMessageBuilder Create(LogSeverity severity) => new LogMessageBuilder(severity);
		public static LogMessageBuilder CreateInformation() => Create(LogSeverity.Information);
		public static LogMessageBuilder CreateError() => Create(LogSeverity.Error);
		public static void Debug(string format, params object[] args) => Create(LogSeverity.Debug).WithHeader(format, args).Submit();
		public static void Restraint(string format, params object[] args) => Create(LogSeverity.Restraint).WithHeader(format, args).Submit();
	}

	public class LogMessageBuilder : ILogMessage {
		readonly List<object> _data = new();

		public LogMessageBuilder(LogSeverity severity) {
			Severity = severity;
		}

		public LogSeverity Severity { get; }
		public string Header { get; private set; }
		public IReadOnlyList<object> Data => _data;
		public DateTime Time { get; } = DateTime.UtcNow;

		public LogMessageBuilder WithHeader(string format, params object[] args) {
			Header = args.Length == 0 ? format : string.Format(format, args);
			return this;
		}
		public LogMessageBuilder WithData(params object[] data) {
			_data.AddRange((data ?? []).Where(d => d != null));
			return this;
		}
		public LogMessageBuilder WithExceptionData(Exception error) => WithData(error);
		public void Submit() => LogContext.Default.Submit(this);
	}

	public class CommonAssemblyManager {
		public static CommonAssemblyManager Instance { get; } = new();
		public Assembly[] PredefinedAssemblies { get; set; } = [];
	}

	public static class ObjectFactorySetup {
		static Assembly[] _assemblies = [];

		// null: the predefined assemblies
		public static void LoadAssemblies(IEnumerable<string> names) {
			_assemblies = names?.Select(n => Assembly.Load(n)).ToArray() ?? CommonAssemblyManager.Instance.PredefinedAssemblies;
		}
		// assemblies asked for by name (types named in data and settings) are found among the loaded ones
		public static void Install() {
			AppDomain.CurrentDomain.AssemblyResolve += (sender, e) => _assemblies.FirstOrDefault(a => a.GetName().Name == new AssemblyName(e.Name).Name);
		}
	}

	public static class StringExtensions {
		public static string Quote(this string text) => text == null ? "null" : "\"" + text.Replace("\"", "\\\"") + "\"";
	}

	public static class ObjectDebugFormatter {
		public static string ToDebugString(object value) => value switch {
			null => "null",
			string s => s.Quote(),
			_ when value.GetType().IsPrimitive => value.ToString(),
			_ => "{ " + string.Join(", ", value.GetType().GetProperties().Select(p => p.Name + ": " + ToDebugString(p.GetValue(value)))) + " }",
		};
	}

	public static class ExceptionExtensions {
		// the wrappers of tasks, reflection and type initializers say nothing of their own
		public static Exception PruneToSignificant(this Exception error) {
			while((error is AggregateException { InnerExceptions.Count: 1 } or TargetInvocationException or TypeInitializationException) && error.InnerException != null)
				error = error.InnerException;
			return error;
		}
		public static string ToSummaryString(this Exception error) {
			var builder = new StringBuilder();
			for(var e = error; e != null; e = e.InnerException)
				builder.AppendLine(e.GetType().Name + ": " + e.Message);
			return builder.ToString();
		}
	}
}

namespace Common.IO {
	public static class AssemblyExtensions {
		// by its full manifest name or the name's last part
		public static Stream GetResourceStream(this Assembly assembly, string name) {
			var resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n == name || n.EndsWith("." + name))
				?? throw new FileNotFoundException($"resource {name} not found in {assembly.GetName().Name}", name);
			return assembly.GetManifestResourceStream(resource);
		}
	}
}

namespace Common.Logging {
	public enum LogMessageSubmitOptions { None }

	public interface ILogMessage {
		LogSeverity Severity { get; }
		string Header { get; }
		IReadOnlyList<object> Data { get; }
		DateTime Time { get; }
	}

	public interface ILogFollower {
		void Submit(ILogMessage log, LogMessageSubmitOptions options);
	}

	public class LogContext {
		LogSeverity? _minimum;
		ILogFollower[] _followers = [];

		public static LogContext Default { get; } = new();
		public LogSeverity MinimumSeverity { get => _minimum ?? Log.DefaultMinimumSeverity; set => _minimum = value; }
		public string Application { get; set; }

		public void AddFollower(ILogFollower follower) {
			lock(this) _followers = [.. _followers, follower];
		}
		public void Submit(ILogMessage message) {
			if(message.Severity >= MinimumSeverity)
				foreach(var f in _followers) f.Submit(message, LogMessageSubmitOptions.None);
		}
	}

	// posts each message as JSON to the log server, one after the other
	public class HttpLogMessageForwarder : ILogFollower {
		static readonly HttpClient _client = new();
		readonly Uri _url;
		Task _last = Task.CompletedTask;

		public HttpLogMessageForwarder(string url) {
			_url = new Uri(url);
		}

		public void Submit(ILogMessage log, LogMessageSubmitOptions options) {
			var json = JsonSerializer.Serialize(new {
				application = LogContext.Default.Application, severity = log.Severity.ToString(), header = log.Header,
				data = log.Data.Select(d => d.ToString()), time = log.Time });
			lock(this) _last = _last.ContinueWith(_ => _client.PostAsync(_url, new StringContent(json, Encoding.UTF8, "application/json"))).Unwrap();
		}
	}

	// trace flags are named by class; a flag enables its derived flags too
	public static class ClassTrace {
		static readonly HashSet<string> _enabled = new();

		public static void Enable(string flag) {
			lock(_enabled) _enabled.Add(flag);
		}
		public static bool IsTraceEnabled(Type flag) {
			lock(_enabled)
				for(var t = flag; t != null; t = t.BaseType)
					if(_enabled.Contains(t.Name) || _enabled.Contains(t.FullName)) return true;
			return false;
		}
	}
}
