/*
 * Presents a search box and an icon button that both act on a SearchArgumentModel held as
 * DataContext. The button sends DialogEffectuateUICommand, which ExecuteCommand turns into a call
 * to the model's Effectuate. The template's onsubmit hook reaches the same call through OnSubmit.
 * NavigateToSearchResult sends navigation to the search result model, carrying the search text.
 */
using System;
using System.Runtime.CompilerServices;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls.Abstract;
using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Templates;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using Applications.Chat.Models;

namespace Applications.Chat.Controls
{
	
[ControlTemplate(@"
        <div class='.'>
            <div class='HorizontalContainer' onsubmit='OnSubmit'>
                <!-- TODO: form; enter key -->
                <div>
                    <TextInputControl name='sarg' IsEnabled='{IsEnabled}' Text='{SearchText}' />
                </div>
                <div>
                    <ActionCommandButton IsIcon='1'
                        IsEnabled='{IsEnabled}'
                        ActionTypeName='DialogEffectuateUICommand'
                        Header='Q' />
                </div>
                <div>
                    <ContentPresenter Content='{Error}' />
                </div>
            </div>
        </div>
    ")]
internal partial class SearchArgumentControl: InteractiveControl
{
	protected override void OnPropertyChanged(string name)
	{
		base.OnPropertyChanged(name);

		switch (name)
		{
		case "DataContext":
			var model = DataContext as SearchArgumentModel;
			if (model != null)
			{
				// Only a SearchArgumentModel context gets this subscription; other values are
				// ignored.
				model.StateChanged += OnModelStateChanged;
			}
			break;
		}
	}

	internal void NavigateToSearchResult(SearchArgumentModel model)
	{
		var nav = new NavigateToModelUICommand();
		// The target model is named by its full type name, and the search text goes as the
		// SearchText parameter.
		nav.ModelTypeReference = typeof(SearchResultModel).FullName;

		SendCommand(nav.WithParameter("SearchText", model.SearchText));
	}

	void OnModelStateChanged(object sender, EventArgs e)
	{
	}

	protected override bool ExecuteCommand(object command, object parameter)
	{
		var handled = false;
		var model = DataContext as SearchArgumentModel;
		if (model != null)
		{
			if (command is DialogEffectuateUICommand)
			{
				handled = model.Effectuate();
			}
		}
		// Base handling still runs when there is no model, the command is another type, or
		// Effectuate returns false.
		return handled || base.ExecuteCommand(command, parameter);
	}

	protected void OnSubmit(Event e)
	{
		Trace("OnSubmit");

		// Stops the browser's default submit action and keeps ancestors from seeing the event.
		e.preventDefault();
		e.stopPropagation();

		var model = DataContext as SearchArgumentModel;
		if (model != null)
		{
			model.Effectuate();
		}
	}

}

}
