/*
 * Renders one search result taken from a Data.SearchResult DataContext: logo, actions menu, kind
 * icon, clickable title, publication time, author and description, plus a hidden row of kind,
 * subject URI and content key. When DataContext changes, OnPropertyChanged works out the logo
 * address, its visibility and the translated action list, and the template reads these through
 * element=this bindings. Commands passing through ExecuteCommand are tagged with this result and
 * its URI before the base class handles them. Clicking the header sends a navigation command for
 * the result's URI.
 */
using System;
using System.Collections.Generic;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using QUASADEX.UI.Controls.Abstract;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Templates;
using QUASADEX.UI.Controls.Buttons;
using Applications.Chat.Commands;

namespace Applications.Chat.Controls
{
    // The second HorizontalContainer is styled display: none, so kind, subject URI and content key
    // are bound but not shown.
    [ControlTemplate(@"
        <section class='. SearchResultContainer'>
            <span isvisible='{binding element=this,path=IsLogoVisible}' style='float: left'>
                <img class='SearchResultLogo' src='{binding element=this,path=LogoURI}' />
            </span>
            <div class='HorizontalContainer'>
                <span>
                    <ActionsMenuButtonControl Actions='{binding element=this,path=Actions}' />
                </span>
                <span>
                    <HtmlContentControl Content='{KindIconRID}' />
                </span>
                <header onclick='OnClick'>
                    <ContentPresenter Content='{Title}' />
                </header>
                <span class='Spacer' />
                <span>
                    <DateTimeControl Value='{Properties/PublicationTime}' IncludeTime='1' />
                </span>
                <span>
                    <AuthorControl />
                </span>
            </div>
            <div class='HorizontalContainer' style='display: none'>
                <div class='URIBox'>
                    <ContentPresenter Content='{Properties/Kind}' />
                </div>
                <div class='URIBox'>
                    <ContentPresenter Content='{Properties/SubjectURI}' />
                </div>
                <div class='URIBox'>
                    <ContentPresenter Content='{Properties/ContentKey20}' />
                </div>
            </div>
            <p>
                <HtmlContentControl Content='{Properties/Description}' />
            </p>
        </section>
    ")]
    partial class SearchResultDetailControl : LayoutControl
    {
        // Set only in OnPropertyChanged, by joining the result URI and the result's relative logo
        // path.
        [NotifyProperty]
        protected partial string LogoURI
        {
            get;
            private set;
        }

        // Set to true only at the same moment LogoURI is assigned.
        [NotifyProperty]
        protected partial bool IsLogoVisible
        {
            get;
            private set;
        }

        // Feeds the ActionsMenuButtonControl and holds whatever ActionCommandManager.Translate
        // returns for the result's Actions.
        [NotifyProperty]
        protected partial List<object> Actions
        {
            get;
            private set;
        }

        // Adds context to a command rather than consuming it. Handled is never set to true here,
        // so every command still reaches base.ExecuteCommand after it has been tagged with the
        // current result.
        protected override bool ExecuteCommand(
            object command,
            object parameter)
        {
            Boolean
                handled = false;
            Data.SearchResult
                searchResult = DataContext as Data.SearchResult;

            if (searchResult != null)
            {
                Command
                    c = command as Command;
                ChatItemUICommand
                    ci = command as ChatItemUICommand;

                // The two casts are independent, so a command that is both a Command and a
                // ChatItemUICommand gets both assignments.
                if (c != null)
                {
                    c.UserContext = searchResult;
                }
                if (ci != null)
                {
                    // Gives item commands the URI of this result to act on.
                    ci.URI = searchResult.SearchResultURI;
                }
            }
            if (!handled)
            {
                handled = base.ExecuteCommand(command, parameter);
            }
            return handled;
        }

        // Recomputes the derived properties only when DataContext changes, after the base class
        // has processed the change.
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            if (name == "DataContext")
            {
                Data.SearchResult
                    searchResult = DataContext as Data.SearchResult;

                if (searchResult != null)
                {
                    // The logo address needs all three values. For example, result URI "r" and
                    // logo "l.png" give "r/l.png".
                    if (searchResult.Properties != null &&
                        searchResult.SearchResultURI != null &&
                        searchResult.Properties.LogoURI != null)
                    {
                        LogoURI = searchResult.SearchResultURI + "/" + searchResult.Properties.LogoURI;
                        IsLogoVisible = true;
                    }
                    // Actions are translated even when the result has no logo.
                    Actions = ActionCommandManager.Translate(searchResult.Actions);
                }
            }
        }

        // Handler for the header's onclick. It does nothing when DataContext is not a
        // SearchResult.
        protected void OnClick()
        {
            Data.SearchResult
                searchResult = DataContext as Data.SearchResult;

            if (searchResult != null)
            {
                SendCommand(new NavigateToDocumentUICommand { DocumentURI = searchResult.SearchResultURI }, null);
            }
        }
    }
}
