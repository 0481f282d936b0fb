/*
 * Page that hosts a web view bound to the shared program instance. The program's NavigateBack
 * event steps the web view's history back, and a finished navigation to a data: URL starts the
 * program.
 */
using Common;

namespace QUAREVO
{
	public partial class MainPage : ContentPage
	{

		public MainPage()
		{
			InitializeComponent();

			webview.Navigating += OnNavigating;
			webview.Navigated += OnNavigated;

			QUAREVOProgram program = QUAREVOProgram.Instance;
			BindingContext = program;
			program.NavigateBack += OnNavigateBack;
		}
		/// <summary>
		/// Logs only when condition is true, prefixing the header with this page's text padded to
		/// 30 columns.
		/// </summary>
		protected void Trace(bool condition, LogSeverity severity, string message, params object[] data)
			{ if (condition) Log.Create(severity).WithHeader("[{0,-30}] {1}", this, message).WithData(data).Submit(); }
		/// <summary>
		/// Calls vanish from non-DEBUG builds; in DEBUG they log only when App.ShowVerbose is set.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		protected void Trace(string message)
			=> Trace(App.ShowVerbose, LogSeverity.Verbose, message);

		private void OnNavigateBack(object sender, EventArgs e)
		{
			// The task is discarded, so the script's result and any failure are not observed here.
			_ = webview.EvaluateJavaScriptAsync("window.history.back();");
		}
		private void DropGestureRecognizer_Drop(object sender, DropEventArgs e)
		{
		}
		private void OnNavigating(object sender, WebNavigatingEventArgs e)
		{
		}
		private void OnNavigated(object sender, WebNavigatedEventArgs e)
		{
			// Only data: URLs start the program; every other completed navigation is ignored.
			if (e.Url.StartsWith("data:"))
			{
				if (BindingContext is QUAREVOProgram program)
					program.Start();
			}
		}
	}
}
