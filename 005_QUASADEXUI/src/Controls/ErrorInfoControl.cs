using QUASADEX.Commands.Errors;

using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;

namespace QUASADEX.UI.Controls
{
	/// <summary>
	/// This is the frontend class for the [QUASADEX.UI.Controls.ErrorInfoControl] control.
	/// </summary>
	[ControlTemplate(@"
        <div class='.'>
            <div class='ErrorInfoContainer error'>
                <ContentPresenter Content='{Message}' />
            </div>
            <div>
                <ItemsControl ItemsSource='{Errors}' />
            </div>
        </div>
    ")]
	public partial class ErrorInfoControl : DORSANIA.LayoutControl
	{
	}
}
