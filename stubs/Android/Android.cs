// Stand-in for the Android device and MAUI's Android layer (Mono.Android, Microsoft.Maui on Android): the types that
// MainActivity, MainApplication, AndroidLogFollower and Resource use, and the device's main thread as MAUI's dispatcher.
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Dispatching;

namespace Android.App {
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute {
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public Content.PM.LaunchMode LaunchMode { get; set; }
		public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute {
		public IntentFilterAttribute(string[] actions) {
			Actions = actions;
		}
		public string[] Actions { get; }
		public string[] Categories { get; set; }
		public string DataScheme { get; set; }
	}
}

namespace Android.Content {
	public class Intent {
		public const string ActionView = "android.intent.action.VIEW";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

		public Intent(string action, Uri data) {
			Action = action;
			Data = data;
		}
		public string Action { get; }
		public Uri Data { get; }
	}
}

namespace Android.Content.PM {
	public enum LaunchMode { SingleInstance = 3 }

	[Flags]
	public enum ConfigChanges { Orientation = 0x80, ScreenLayout = 0x100, UiMode = 0x200, ScreenSize = 0x400, SmallestScreenSize = 0x800, Density = 0x1000 }
}

namespace Android.OS {
	// this machine plays the device
	public static class Build {
		public static string Product => RuntimeInformation.RuntimeIdentifier;
		public static string Manufacturer => RuntimeInformation.OSDescription;
		public static string Model => Environment.MachineName;
	}
}

namespace Android.Util {
	// the device log (logcat) is standard output
	public static class Log {
		public static void Debug(string tag, string msg) => Console.WriteLine($"D/{tag}: {msg}");
	}
}

namespace Android.Runtime {
	public enum JniHandleOwnership { DoNotTransfer }
}

namespace _Microsoft.Android.Resource.Designer {
	public class ResourceConstant { }
}

namespace Microsoft.Maui {
	public abstract class MauiApplication {
		protected MauiApplication(nint handle, JniHandleOwnership ownership) { }

		public IServiceProvider Services { get; private set; }
		public IApplication Application { get; private set; }

		// the process starts: MAUI gets the main thread, builds the app and makes its Application
		public virtual void OnCreate() {
			DispatcherProvider.SetCurrent(MainLooper.Instance);
			Services = CreateMauiApp().Services;
			Application = Services.GetRequiredService<IApplication>();
		}
		protected abstract Hosting.MauiApp CreateMauiApp();
	}

	public class MauiAppCompatActivity {
		public bool IsFinishing { get; private set; }

		public virtual void OnBackPressed() => IsFinishing = true;
		protected virtual void OnNewIntent(Intent intent) { }
		// how the system hands a new intent to a running single-instance activity
		public void PerformNewIntent(Intent intent) => OnNewIntent(intent);
	}

	// the main (UI) thread: runs what is dispatched to it, in order
	sealed class MainLooper : IDispatcherProvider, IDispatcher {
		public static readonly MainLooper Instance = new();
		readonly BlockingCollection<Action> _queue = new();
		readonly Thread _thread;

		MainLooper() {
			_thread = new Thread(() => { foreach(var action in _queue.GetConsumingEnumerable()) action(); }) { IsBackground = true, Name = "main" };
			_thread.Start();
		}

		public IDispatcher GetForCurrentThread() => this;
		public bool IsDispatchRequired => Thread.CurrentThread != _thread;
		public bool Dispatch(Action action) {
			_queue.Add(action);
			return true;
		}
		public bool DispatchDelayed(TimeSpan delay, Action action) {
			Task.Delay(delay).ContinueWith(_ => Dispatch(action));
			return true;
		}
		public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
	}
}
