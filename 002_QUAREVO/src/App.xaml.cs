/*
 * Creates the MAUI application, whose one window hosts an AppShell; ShowVerbose is a shared static
 * flag.
 */
namespace QUAREVO;

public partial class App : Application {

	public static bool ShowVerbose;

	public App() {
		InitializeComponent();
	}

	protected override Window CreateWindow(IActivationState activationState) {
		return new Window(new AppShell());
	}
}
