/*
 * Lays out a workspace item with a path navigator, action buttons, an error area, main content and
 * the selected tab's content, plus separate working and error templates. After each render it asks
 * the WorkspaceItemModel in DataContext to refresh. Commands passing through the control are first
 * filled with the model's URI according to their type, and a chat modified notification triggers a
 * refresh. Unless that refresh reports success, each command then goes on to the base layout
 * control.
 */
using System;
using QUASADEX.UI.Models;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Libraries;
using DORSANIA.Templates;
using Applications.Chat.Models;
using Applications.Chat.Commands;

namespace Applications.Chat.Controls
{
    /// <remarks>
    /// History
    /// M4579-10: Refactored host HTML making it dependent upon workspace item content.
    /// </remarks>
    [ControlTemplate(@"
        <section class='.'>
            <!-- U4579-11: Workspace Navigator -->
            <div class='HorizontalContainer'>
                <div class='ChatListingPathContainer U4482-01'>
                    <ContentPresenter Content='{Path}' />
                </div>
            </div>

            <!-- R4345-06: BaseItem Actions -->
            <div class='HorizontalContainer'>
                <div class='ActionButtonContainer'>
                    <ItemsControl ItemsSource='{Actions}' />
                </div>
            </div>

            <!-- Error Information -->
            <p>
                <ContentPresenter Content='{Error}' />
            </p>

            <!-- Content -->
            <div class='WorkspaceItemContentContainer'>
                <!-- Main Content -->
                <div class='ChatItemFrame'>
                    <ContentPresenter Content='{Content}' />
                </div>

                <!-- Tab Content -->
                <div class='ChatItemFrame'>
                    <ContentPresenter Content='{Content/SelectedItem/Content}' />
                </div>
            </div>

        </section>
    ")]
    [ControlTemplate("working", @"
        <section class='.'>
            <p>
                {DORSANIA.R.Table.Loading.Indication}
            </p>
        </section>
    ")]
    [ControlTemplate("error", @"
        <section class='.'>
            <!-- Navigator -->
            <div class='ChatListingPathContainer'>
                <ContentPresenter Content='{Path}' />
            </div>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
        </section>
    ")]
    partial class WorkspaceItemControl : LayoutControl
    {
        #region Members

        // Base rendering runs first; the null-conditional call skips the refresh when DataContext
        // is not a WorkspaceItemModel.
        protected override void RenderComplete()
        {
            base.RenderComplete();

            var model = DataContext as WorkspaceItemModel;

            model?.Refresh();
        }

        protected override bool ExecuteCommand(object command, object parameter)
        {
            // Stays false except after a modified notification's refresh, so other commands are
            // also executed by the base.
            bool result = false;

            var model = DataContext as WorkspaceItemModel;

            if (model != null)
            {
                ChatItemUICommand chatItemUICommand = command as ChatItemUICommand;
                if (chatItemUICommand != null)
                {
                    // Only a command with no UserContext takes the model as its context and the
                    // model URI; a command that already has a context keeps its own URI. This
                    // check stands apart from the chain below, so the same command may also match
                    // one of the later types.
                    if (chatItemUICommand.UserContext == null)
                    {
                        chatItemUICommand.UserContext = model;
                        chatItemUICommand.URI = model.URI;  // UI: URI dependent command(s)
                    }
                }
                // The type checks from here form an else chain, so only the first matching type
                // gets its field set.
                ChatPostingCreateUICommand chatPostingCreateUICommand = command as ChatPostingCreateUICommand;
                if (chatPostingCreateUICommand != null)
                {
                    chatPostingCreateUICommand.ContainerURI = model.URI;
                }
                else
                {
                    ChatContentPublishUICommand chatContentPublishUICommand =
                        command as ChatContentPublishUICommand;
                    if (chatContentPublishUICommand != null)
                    {
                        chatContentPublishUICommand.Parameter = model.URI;
                    }
                    else
                    {
                        ChatUICommand chatUpdateUICommand = command as ChatUICommand;
                        if (chatUpdateUICommand != null)
                        {
                            // Keeps the first non-null value: the parameter passed in, then the
                            // command's own Parameter, then the model URI. For example, with both
                            // of the first two null, the command receives model.URI.
                            chatUpdateUICommand.Parameter = parameter
                                ?? chatUpdateUICommand.Parameter ?? model.URI;
                        }
                        else if (command is NotificationCommand)
                        {
                            // NOTIFICATION: Action:Modified
                            if (command is ChatModifiedUINotification)
                            {
                                // Refresh's result decides whether the base still sees the
                                // notification: true ends handling here, false passes it on.
                                result = model.Refresh();
                            }
                            else
                            {
                                // Other notifications are left to the base.
                                result = false;
                            }
                        }
                    } // Handle commands that require the workspace URI.
                }
            } // Command processing requires the that DataContext specified.

            // Also reached when DataContext is not a WorkspaceItemModel; the command then goes to
            // the base unchanged.
            if (!result)
            {
                // For any unprocessed command send to base control instance.
                result = base.ExecuteCommand(command, parameter);
            }

            return result;
        }
        #endregion

        #region Generated
        public WorkspaceItemControl() { }
        #endregion
    }
}
