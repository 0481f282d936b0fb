/*
 * A listing control bound to a container URI. Setting URI creates a ContainerListingModel for that
 * URI when no data context exists yet. Finishing rendering registers the control as a scroll
 * target. Item commands passing through get a navigation URI built from the container URI and the
 * item's name.
 */
using System;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls.Abstract;
using Applications.Chat.Models;
using System.Diagnostics.Contracts;
using CS2JS.Attributes;
using Applications.Chat.Commands;
using Applications.Chat.Data;

namespace Applications.Chat.Controls
{
    internal partial class ContainerListingControl : ListingControl
    {
        [CS2JS.Attributes.NotifyPropertyAttribute]
        public partial String URI { get; set; }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            // send command to activate the ScrollTarget ..
            SendCommand(new RegisterScrollTargetUICommand(), this);
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            if (name == "URI")
            {
                // A model is created only once. Later URI changes leave an existing DataContext
                // untouched, including one that was set from outside.
                if (DataContext == null)
                {
                    DataContext = new ContainerListingModel { URI = URI };
                }
            }
        }

        protected override Boolean ExecuteCommand(Object command, Object parameter)
        {
            ChatItemUICommand cmd_src = command as ChatItemUICommand;
            if (cmd_src != null)
            {
                ContainerListingModel mdl = DataContext as ContainerListingModel;
                if (mdl != null)
                {
                    // The item name is appended to the container URI, so "chats/team" and
                    // "general" give "chats/team/general". Commands whose user context is not a
                    // ChatItemData keep their URI.
                    ChatItemData usr_data = cmd_src.UserContext as ChatItemData;
                    if (usr_data != null)
                    {
                        // apply the item name for the navigation  ..
                        cmd_src.URI = mdl.URI + "/" + usr_data.Name;
                    }
                }
            }
            // Every command, modified or not, continues to the base listing control.
            return base.ExecuteCommand(command, parameter);
        }
    }
}
