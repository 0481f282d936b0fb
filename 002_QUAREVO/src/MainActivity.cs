/*
 * Hosts the MAUI app as the launcher activity. The hardware back button is sent to the shared
 * program as a "back" navigation. Links for the registered scheme that arrive in a new intent are
 * logged and raised through NotificationDispatcher.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using DORLERIA.Notifications;
using Common;

namespace QUAREVO;

/// <summary>
/// SingleInstance makes later "quasadex" links arrive through OnNewIntent instead of creating a second
/// activity.
/// </summary>
[Activity(Theme = "@style/Maui.SplashTheme",
					MainLauncher = true,
					LaunchMode = LaunchMode.SingleInstance,
					ConfigurationChanges = ConfigChanges.ScreenSize
								| ConfigChanges.ScreenLayout
								| ConfigChanges.SmallestScreenSize
								| ConfigChanges.Orientation
								| ConfigChanges.UiMode
								| ConfigChanges.Density)]
[IntentFilter(
	new[] { Android.Content.Intent.ActionView },
	Categories = new[] {
		Android.Content.Intent.CategoryDefault,
		Android.Content.Intent.CategoryBrowsable },
	DataScheme = "quasadex")]
public class MainActivity : MauiAppCompatActivity
{
	// Base is not called, so Android's default back behaviour never runs and the program alone
	// decides what back does.
	public override void OnBackPressed()
	{
		QUAREVOProgram.Instance.Navigate("back");
	}
	protected override void OnNewIntent(Android.Content.Intent intent)
	{
		base.OnNewIntent(intent);
		// Intents without data are ignored; the link text is passed to Raise with both other
		// arguments null.
		if (intent?.Data is not null)
		{
			Uri url = new Uri(intent.Data.ToString());
			Log.Restraint("R5117-12: @OnNewIntent: {0}", url);
			NotificationDispatcher.Raise(url.ToString(), null, null);
		}
	}
}
