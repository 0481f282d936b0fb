/*
 * Shows a chat item as a clickable label or icon and, on click, navigates to the item under the
 * nearest enclosing listing's URI. When the data context changes, the label text and its CSS class
 * come from the item's display name or name. A non-null Template replaces the default template
 * choice with a dictionary lookup. A click walks up the DOM to find a listing URI, appends the
 * item name, and sends a navigate command.
 */
using System;
using System.Collections.Generic;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using QUASADEX.UI.Controls.Abstract;
using DORSANIA.Templates;
using Applications.Chat.Data;
using DORSANIA;
using DORSANIA.Extensions;
using Applications.Chat.Models;
using QUASADEX.UI.Controls.Buttons;
using DORSANIA.Commands;
using QUASADEX.UI.Models.Abstract;

namespace Applications.Chat.Controls
{
    /// <summary>
    /// provides an control that performs a specific default action
    /// </summary>
    [ControlTemplate(ControlTags.HTML, @"
        <span class='.'>
            <span class='ActionLink' onclick='OnClick'>
                <span class='{binding element=this,path=LabelClass}' title='{Name}'>
                    <ContentPresenter Content='{binding element=this,path=Label}' />
                </span>
            </span>
        </span>
    ")]
    [ControlTemplate(@"icon", ControlTags.HTML, @"
        <span class='.'>
            <span class='ActionLink' onclick='OnClick'>
                <img height='16' src='{IconURI}' />
            </span>
        </span>
    ")]
    internal partial class ChatLinkControl : InteractiveControl
    {
        /// <summary>
        /// Names a template in the control's dictionary, for example "icon" to use the image-only
        /// variant.
        /// </summary>
        public string Template { get; set; }

        [NotifyProperty]
        protected partial string Label { get; private set; }

        protected string LabelClass { get; private set; }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            // Only a data-context change recomputes the label; the base handler still runs first
            // for every property.
            if (name == "DataContext")
            {
                // In a properties view the data context is the property row; its record is the item.
                var data = DataContext as ChatItemData ?? (DataContext as DetailPropertyModel)?.Record as ChatItemData;
                if( data != null ) {
                    // A display name wins and gets the "ChatDisplayName" class; otherwise the
                    // plain name is shown with no extra class.
                    if( data.DisplayName != null )
                    {
                        this.LabelClass = "ChatDisplayName";
                        this.Label = data.DisplayName;
                    } else
                    {
                        this.LabelClass = null;
                        this.Label = data.Name;
                    }
                } else
                {
                    this.Label = null;
                }
            }
        }

        protected override ControlTemplate SelectControlTemplate()
        {
            if (this.Template != null)
                return this.Dictionary.LookupControlTemplate(this.Template);
            return base.SelectControlTemplate();
        }

        protected void OnClick()
        {
            // Only a direct ChatItemData context navigates; a property-row context does nothing
            // here.
            var data = DataContext as ChatItemData;
            if (data != null)
            {
                string url = null;
                // The first ancestor element whose associated control has a ContainerListingModel
                // context supplies the base URI.
                for (var elem = Parent; elem != null; elem = elem.parentElement) {
                    Control con = ControlManager.GetAssociatedControl(elem) as Control;
                    if (con != null) {
                        var doc = con.DataContext as ContainerListingModel;
                        if (doc != null) {
                            url = doc.URI;
                            break;
                        }
                    }
                }
                // Examples: base "/rooms" and name "general" give "/rooms/general"; with no
                // listing found, the result is "/general".
                if (Utility.IsEmptyString(url))
                    url = "/";
                if (!url.EndsWith("/"))
                    url += "/";
                url += data.Name;
                Trace("M4342-03: navigate to " + url + " ...");
                SendCommand(new NavigateToDocumentUICommand { DocumentURI = url });
            }
        }
    }
}
