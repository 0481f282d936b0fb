/*
 * Shows a repository's status as an icon and header, with an empty 'unavailable' template and a
 * rotating-dots 'working' template. Setting URI replaces the DataContext with the status object
 * that RepositoryManager returns for that URI, and both changes are traced.
 */
using System.Runtime.CompilerServices;
using QUASADEX.UI.Controls.Abstract;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Templates;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using Applications.Chat.UI;

namespace Applications.Chat.Controls
{
[ControlTemplate("unavailable", @"
        <div class='.'>
        </div>
    ")]
[ControlTemplate("working", @"
        <div class='.'>
            <RotatingDotsControl />
        </div>
    ")]
[ControlTemplate(@"
        <div class='. HorizontalContainer'>
            <span>
                {CHAT.R.Repository.Icon}
            </span>
            <span>
                <ContentPresenter Content='{Header}' />
            </span>
            <span class='Spacer' />
        </div>
    ")]
internal partial class RepositoryStatusControl: InteractiveControl2
{
	[NotifyProperty]
	public partial string URI
	{
		get;
		set;
	}

	protected override void OnPropertyChanged(string name)
	{
		base.OnPropertyChanged(name);

		switch (name)
		{
		case "URI":
			Trace("URI := " + URI);
			// The template's Header binding resolves against this status object.
			DataContext = RepositoryManager.Instance.GetStatus(URI);
			break;
		case "DataContext":
			// The null check keeps ToString from being called when there is no context.
			Trace("DataContext := " + (DataContext == null ? null : DataContext.ToString()));
			break;
		}
	}

}

}
