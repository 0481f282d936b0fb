/*
 * Drives an editing form for a publication model, with templates for working, editing, complete
 * and error views that bind selectors, text fields and a permissions table to the model. When the
 * data context is set to a stateful model, the control subscribes to its state-change event
 * through a virtual hook that does nothing at this level. After rendering, focus moves to the
 * input named name, which is the display-name field. Permission commands raised from the form go
 * to the publication model's remove and grant-write methods, and anything these leave unhandled
 * falls through to the base control's command handling.
 */
using System;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls.Abstract;
using Applications.Chat.Models;
using Applications.Chat.Commands;
using Applications.Chat.Data;

namespace Applications.Chat.Controls
{
    /// <summary>
    /// Control that allows editing of a PublishModel
    /// </summary>
    [ControlTemplate("working", @"
        <div class='.'>
            <p>
                {CHAT.R.Working}
            </p>
        </div>
    ")]
    [ControlTemplate("editing", @"
        <div class='.'>
            <!-- <pre>
                <div>
                    <ContentPresenter Content='{DebugText}' />
                </div>
                <div>
                    <ContentPresenter Content='{Result/URI}' />
                </div>
            </pre> -->
            <table>
                <tbody>
                    <tr>
                        <td>
                            <b>Publication Type</b>
                        </td>
                        <td>
                            <ContentPresenter Content='{PublicationTemplateSelector}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td>
                            Publication Repository
                        </td>
                        <td>
                            <ContentPresenter Content='{RepositorySelector}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td>
                            <span class='FormTag'>R4352-01</span>
                            User Identity
                        </td>
                        <td>
                            <ContentPresenter Content='{ActorSelector}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td>
                            <b>Published Information</b>
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td>
                            Display Name
                        </td>
                        <td>
                            <TextInputControl name='name' Text='{DisplayName}' />
                        </td>
                    </tr>
                    <tr>
                        <td>
                            Description
                        </td>
                        <td>
                            <HtmlEditControl Content='{Description}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td>
                            Logo
                        </td>
                        <td>
                            <TextInputControl Text='{LogoURI}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td>
                            Main Content
                        </td>
                        <td>
                            <TextInputControl Text='{MainContentURI}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td>
                            Catalog Keywords
                        </td>
                        <td>
                            <TextInputControl Text='{Keywords}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td>
                            <b>Access Control</b>
                        </td>
                        <td>
                            <ContentPresenter Content='{ContactSelector}' />
                        </td>
                    </tr>
                    <!-- U4392-03: Publication Permissions Table -->
                    <tr>
                        <td colspan='3'>
                            <ContentPresenter Content='{Permissions}' />
                        </td>
                    </tr>
                </tbody>
            </table>
        </div>
    ")]
    [ControlTemplate("complete", @"
        <div class='.'>
            <p>
                {CHAT.R.Success}
            </p>
        </div>
    ")]
    [ControlTemplate("error", @"
        <div class='.'>
            <p>
                {CHAT.R.Error.GeneralMessage}
            </p>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
        </div>
    ")]
    partial class PublishControl : InteractiveControl
    {
        // Reacts to property changes after the base class has handled them, and only a data
        // context change gets extra work here.
        protected override void OnPropertyChanged(String name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case "DataContext":
                {
                    // The cast uses as, so a null context or one of another type is ignored and no
                    // handler is attached.
                    var context = DataContext as InteractiveStatefulModel;
                    if (context != null)
                    {
                        // OnModelStateChanged is the subscriber, so subclasses override it to
                        // react to the model's state transitions.
                        context.StateChanged += OnModelStateChanged;
                    }

                    break;
                }
            }
        }

        // Empty at this level; derived controls override it, and it runs for each StateChanged
        // raised by a model this control subscribed to.
        protected virtual void OnModelStateChanged(Object sender, EventArgs e)
        {
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();

            // Runs after the base render so the template's elements exist, and name matches the
            // name attribute of the Display Name TextInputControl.
            FocusManager.SetFocus(TryGetControl("name"));
        }

        // Returns true when the command was handled, trying the publication-specific permission
        // commands first and only then deferring to the base.
        protected override bool ExecuteCommand(Object command, Object parameter)
        {
            Boolean result = false;

            // Without a PublishModel context neither permission command applies, and control goes
            // straight to the base handler.
            var context = DataContext as PublishModel;
            if (context != null)
            {
                // U4391-03: Handle ExecuteUICommand
                var cmd = command as ChatPermissionRemoveUICommand;
                // The command's UserContext must carry the AccessControlEntry to act on, so a
                // remove command with any other payload is left to the base handler.
                if (cmd != null && cmd.UserContext is AccessControlEntry entry)
                {
                    result = context.RemovePermission(entry);
                }
                var grant = command as ChatPermissionGrantWriteUICommand;
                // A grant-write command works the same way, passing its entry to
                // GrantWritePermission and taking that method's result.
                if (grant != null && grant.UserContext is AccessControlEntry writer)
                {
                    result = context.GrantWritePermission(writer);
                }
            }

            // A false result from the model methods, as well as an unmatched command, lets the
            // base control try the command.
            if (!result)
            {
                result = base.ExecuteCommand(command, parameter);
            }

            return result;
        }
    }
}
