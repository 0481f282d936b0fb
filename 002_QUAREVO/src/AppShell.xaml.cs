/*
 * Shell page that only loads its XAML-defined content when it is constructed.
 */
namespace QUAREVO;

public partial class AppShell : Shell {

	public AppShell() {
		InitializeComponent();
	}
}
