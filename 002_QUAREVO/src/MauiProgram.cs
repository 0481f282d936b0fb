/*
 * Builds the MAUI application by registering App and two fonts, then configures the shared
 * program. The program gets the certificate flag, an Android log follower, a log server from an
 * environment variable, trace flags and a state-change handler. It is then initialized, logged and
 * started, in that order, before the built app is returned.
 */
using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Controls.Hosting;
using Common;
using System;
using Common.Logging;

namespace QUAREVO;

public static class MauiProgram
{
	public static bool EnableDebugging => false;
	/// <summary>
	/// If these are never assigned, the startup header renders the product name as empty text.
	/// </summary>
	public static string ProductName { get; set; }
	public static string DeviceName { get; set; }

	public static MauiApp CreateMauiApp()
	{
		MauiAppBuilder maui = MauiApp.CreateBuilder(true);
		maui.UseMauiApp<App>().ConfigureFonts(fonts =>
		{
			fonts.AddFont("OpenSans-Regular.ttf",
				"OpenSansRegular");
			fonts.AddFont("OpenSans-Semibold.ttf",
				"OpenSansSemibold");
		});

		QUAREVOProgram program = QUAREVOProgram.Instance;
		program.EnableServerCertficate = true;
		// Added before the startup record is submitted, so that record already reaches the Android
		// log.
		LogContext.Default.AddFollower(new AndroidLogFollower());

		// The log server is a setting: a URL on this machine, or unset for no forwarding.
		program.Parameters.LogServer = Environment.GetEnvironmentVariable("CATCHAT_LOG_SERVER");

		program.Parameters.TraceFlags = "ChatShowUITraceFlag";
		program.StateChanged += OnProgramStateChanged;
		program.Initialize();

		Log.CreateInformation()
			.WithHeader("M5113-06: CatChat MAUI Program starting [" + program
				+ "] on " + ProductName + " (" + program.Wifi.LocalIP + ")...")
			.WithData("BaseDirectory: " + AppContext.BaseDirectory)
			.WithData("LogDestination: " + program.Parameters.LogServer)
			.Submit();

		program.Start();

		return maui.Build();
	}
	private static void OnProgramStateChanged(object sender, EventArgs e)
	{
	}
}
