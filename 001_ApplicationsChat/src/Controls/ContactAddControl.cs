/*
 * Declares the view of a contact-add interaction as four named templates, named working,
 * editing-4587, editing and failed. The class adds no code of its own to choose among them. Each
 * template binds to properties of the DataContext, such as WorkspaceURI, Contact, DisplayName,
 * Description, Details, Error and ExistingResult.
 */
using DORSANIA;
using DORSANIA.Interfaces;
using DORSANIA.Attributes;
using DORSANIA.Controls;

using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;

using QUASADEX.UI.Controls.Abstract;

using Applications.Chat.Models;
using Applications.Chat.Data;

using Applications.Chat.Commands;
using DORSANIA.Commands;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Controls
{
    // The working template shows the workspace URI above a loading indication. Editing shows a
    // leading note, the contact, its display name and description, and a table with the key
    // identifier and publication time of ExistingResult, with the time rendered including the time
    // of day. Failed shows a general error message, the URI and the Error value. Editing-4587
    // shows only the URI and Details.
    [ControlTemplate("working", @"
        <div class='.'>
            <div>
                <ContentPresenter Content='{WorkspaceURI}' />
            </div>
            <div>
                {DORSANIA.R.Table.Loading.Indication}
            </div>
        </div>
    ")]
    [ControlTemplate("editing-4587", @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{WorkspaceURI}' />
            </p>
            <p>
                <ContentPresenter Content='{Details}' />
            </p>
        </div>
    ")]
    [ControlTemplate("editing", @"
        <div class='.'>
            <p>
                {CHAT.R.ContactAdd.LeadingNote}
            </p>
            <p>
                <ContentPresenter Content='{Contact}' />
            </p>
            <div class='ChatDisplayName'>
                <ContentPresenter Content='{DisplayName}' />
            </div>
            <div>
                <ContentPresenter Content='{Description}' />
            </div>
            <table class='ListingTable'>
                <tr>
                    <td class='PropertyLabel'>
                        Key Identifier
                    </td>
                    <td>
                        <ContentPresenter Content='{ExistingResult/KeyIdentifier}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Published Time
                    </td>
                    <td>
                        <DateTimeControl IncludeTime='1' Value='{ExistingResult/PublicationTime}' />
                    </td>
                </tr>
            </table>
        </div>
    ")]
    [ControlTemplate("failed", @"
        <div class='.'>
            <p>
                {CHAT.R.Error.GeneralMessage}
            </p>
            <p>
                <ContentPresenter Content='{WorkspaceURI}' />
            </p>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
        </div>
    ")]
    partial class ContactAddControl : InteractiveControl
    {
        // The constructor is empty; all rendering comes from the templates and the
        // InteractiveControl base.
        public ContactAddControl()
        {
        }
    }
}
