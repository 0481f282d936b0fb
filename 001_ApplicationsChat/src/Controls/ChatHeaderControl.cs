using CS2JS.JavaScript;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using DORSANIA.Extensions;
using DORSANIA.Templates;
using QUASADEX.UI.Controls.Abstract;

namespace Applications.Chat.Controls
{
#pragma warning disable 1591 // prevent compiler warning: Missing XML comment for publicly visible type or member

	/// <summary>
	/// Header row with the author on the left and the relative change time pushed to the right by
	/// the spacer. Both bindings resolve through Result/BaseItem on the data context.
	/// </summary>
	[ControlTemplate (@"
        <div class='.'>
            <div class='HorizontalContainer'>
                <!-- <div class='ActionButtonContainer'>
                    <ItemsControl ItemsSource='{Result/BaseItem/Actions}' />
                </div> -->
                <div class='HorizontalContainer'>
                    <AuthorControl />
                </div>
                <div class='Spacer' />
                <div class='ChatItemTime'>
                    <ContentPresenter Content='{Result/BaseItem/ChangeTimeRT}' />
                </div>
            </div>
        </div>
    ")]
	internal partial class ChatHeaderControl : InteractiveControl
	{
	}
}
