// Stands in for Android's part: starts the application process (MainApplication.OnCreate), shows the main page
// and the activity, and hands them the user's Back presses and incoming quasadex: links. A WebView handler plays
// the device's web view: it reports the scripts it is asked to run. Commands on stdin: back, link <URI>, quit.
using Android.Content;
using DORLERIA.Notifications;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using QUAREVO;

new MainApplication(0, Android.Runtime.JniHandleOwnership.DoNotTransfer).OnCreate();
var page = new MainPage();
var webview = (WebView)((Grid)page.Content).Children[0];
webview.Handler = new DeviceWebView();
void ShowSource() => Console.WriteLine("example: page Source " + webview.Source switch {
	UrlWebViewSource u => u.Url, HtmlWebViewSource h => "HTML:\n" + h.Html, var s => s?.ToString() });
ShowSource();
webview.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(WebView.Source)) ShowSource(); };
var activity = new MainActivity();
NotificationDispatcher.Raised += (n, _, _) => Console.WriteLine("example: NotificationDispatcher raised " + n);

string line;
while ((line = Console.ReadLine()) != null && line != "quit") {
	var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
	switch (words.FirstOrDefault()) {
	case "back": page.Dispatcher.Dispatch(activity.OnBackPressed); break;
	case "link" when words.Length == 2: page.Dispatcher.Dispatch(() => activity.PerformNewIntent(new Intent(Intent.ActionView, new Uri(words[1])))); break;
	case null: break;
	default: Console.WriteLine("example: commands are back, link <URI>, quit"); break;
	}
}

class DeviceWebView() : WebViewHandler(new PropertyMapper<IWebView, IWebViewHandler>(), new CommandMapper<IWebView, IWebViewHandler> {
	[nameof(IWebView.EvaluateJavaScriptAsync)] = (_, _, arg) => {
		var request = (EvaluateJavaScriptAsyncRequest)arg;
		Console.WriteLine("example: web view runs script " + request.Script);
		request.SetResult(null);
	}
}) {
	protected override object CreatePlatformView() => new object();
}
