/*
 * Code-behind for a splash page whose constructor only loads its XAML layout.
 */
using Microsoft.Maui.Controls;

#nullable disable
namespace QUAREVO
{
	public partial class SplashScreen : ContentPage
	{
		public SplashScreen()
		{
		   InitializeComponent();
		}
	}
}
