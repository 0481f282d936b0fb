/*
 * Lets the user enter a repository name or URI and choose a user identity. The 'working', 'failed'
 * and 'connected' templates replace that form with a message, plus the Error or Status content in
 * the last two. After rendering, keyboard focus moves to the URI text box.
 */
using System.Runtime.CompilerServices;
using QUASADEX.UI.Controls.Abstract;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Templates;
using CS2JS.JavaScript.HTML;

namespace Applications.Chat.Controls
{
[ControlTemplate(@"
        <div class='.'>
            <table>
                <tr>
                    <td class='PropertyLabel'>
                        Repository Name or URI
                    </td>
                    <td>
                        <TextInputControl name='uribox' Text='{URI}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        <span class='FormTag'>R4352-01</span>
                        User Identity
                    </td>
                    <td>
                        <ContentPresenter Content='{ActorSelector}' />
                    </td>
                </tr>
            </table>
        </div>
    ")]
[ControlTemplate("working", @"
        <div class='.'>
            {CHAT.R.Working}
        </div>
    ")]
[ControlTemplate("failed", @"
        <p class='.'>
            {CHAT.R.Error.GeneralMessage}
        </p>
        <p>
            <ContentPresenter Content='{Error}' />
        </p>
    ")]
[ControlTemplate("connected", @"
        <div class='.'>
            {CHAT.R.Success}
        </div>
        <div>
            <ContentPresenter Content='{Status}' />
        </div>
    ")]
internal partial class RepositoryConnectControl: InteractiveControl
{
	protected override void RenderComplete()
	{
		// Base rendering runs first so the template's controls exist before the focus lookup.
		base.RenderComplete();

		// TryGetControl is used because only the default template has the uribox input; the
		// working, failed and connected templates have none.
		FocusManager.SetFocus(TryGetControl("uribox"));
	}

}

}
