/*
 * Declares five named templates for a collection-mount dialog: a choice between creating a
 * collection and opening one by URL, a URL entry field, an editing form, a prepared-result view
 * and a success message. Clicking either flow link passes a flow name to the model's SetFlow.
 * Rendering ends by focusing the input named focus-by-default. When the model reports completion
 * with a mount path, the control navigates there and closes the dialog. Both handlers and the
 * state listener read the model from DataContext and do nothing when it is not a
 * CollectionMountModel.
 */
using System;
using M = Applications.Chat.Models;
using CS2JS;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Controls;
using JS = CS2JS.JavaScript;
using HTML = CS2JS.JavaScript.HTML;

namespace Applications.Chat.Controls
{
    // The onclick values name the protected handlers OnFlowCreate and OnFlowURI below, so renaming
    // a handler means changing its template string too. The open-uri and editing templates each
    // name one input focus-by-default, which is the name RenderComplete looks up; the other three
    // templates have no input with that name.
    [ControlTemplate("flow-selection", @"
        <div class='.'>
            <p>
                <span class='ActionLink' onclick='OnFlowCreate'>Create a New Collection</span>
            </p>
            <p>
                <span class='ActionLink' onclick='OnFlowURI'>Open a Collection by URL</span>
            </p>
        </div>
    ")]
    [ControlTemplate("open-uri", @"
        <div class='.'>
            <p>
                Please enter the <b>collection-uri</b>:
            </p>
            <p>
                <TextInputControl name='focus-by-default' Size='80' Text='{CollectionURI}' />
            </p>
        </div>
    ")]
    [ControlTemplate("editing", @"
        <div class='.'>
            <table class='ListingTable'>
                <tbody>
                    <tr>
                        <td><b>Basic Settings</b></td>
                    </tr>
                    <tr>
                        <td>
                            <span class='FormTag'>R4351-10</span>
                            Collection Template
                        </td>
                        <td>
                            <ContentPresenter Content='{TemplateSelector}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td><b>Collection Names</b></td>
                    </tr>
                    <tr>
                        <td>
                            Display Name
                        </td>
                        <td>
                            <TextInputControl name='focus-by-default' Text='{DisplayName}' />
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
                    <tr>
                        <td>
                            Keywords
                        </td>
                        <td>
                            <TextInputControl name='keywords' Text='{Keywords}' />
                        </td>
                        <td>
                            <em>optional</em>
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td><b>Mount Point</b></td>
                    </tr>
                    <tr>
                        <td>
                            Logical Name
                        </td>
                        <td>
                            <TextInputControl name='logical-name' Text='{LogicalName}' />
                        </td>
                        <td>
                            <em>optional</em>
                        </td>
                    </tr>
                    <tr>
                        <td>
                            <!-- <span class='FormTag'>R4380-08</span> -->
                            Presentation Directory
                        </td>
                        <td>
                            <TextInputControl name='ppath' Text='{PresentationDirectory}' />
                        </td>
                    </tr>
                </tbody>
                <tbody>
                    <tr>
                        <td><b>Bindings</b></td>
                    </tr>
                    <tr>
                        <td>
                            <span class='FormTag'>R4351-11</span>
                            Repository
                        </td>
                        <td>
                            <ContentPresenter Content='{RepositorySelector}' />
                        </td>
                    </tr>
                </tbody>
                <tbody isvisible='{AreParticipantsVisible}'>
                    <tr>
                        <td>
                            <b>
                            Participants
                            </b>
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
    [ControlTemplate("validated", @"
        <div class='.'>
            <p>
                {CHAT.R.Create.Prepared.Indication}
            </p>
            <div>
                <ContentPresenter Content='{ResultView}' />
            </div>
        </div>
    ")]
    [ControlTemplate("completed", @"
        <div class='.'>
            <p>
                {CHAT.R.Success}
            </p>
        </div>
    ")]
    partial class CollectionMountControl: PublishControl
    {
        #region Overrides

        // Runs after rendering so that the template's named inputs exist when TryGetControl
        // searches for one.
        protected override void RenderComplete()
        {
            // The base rendering must finish before the lookup below, or the control named
            // focus-by-default would not yet be found.
            base.RenderComplete();
            // By default: focus on the name-or-uri input
            FocusManager.SetFocus(TryGetControl("focus-by-default"));
        }

        #endregion // Overrides

        #region Construction

        public CollectionMountControl()
        {
            // Verbose is set before the first Trace call, so the constructor's own trace runs with
            // it already on.
            Verbose = true;
            Trace("ctor");
        }

        // Handler for the Create a New Collection link; the string create-new is the value the
        // model receives and must be a flow name SetFlow accepts.
        protected void OnFlowCreate()
        {
            // A DataContext of another type, or null, fails the as-cast, and the click is then
            // ignored.
            var model = DataContext as M.CollectionMountModel;
            if(model != null)
                model.SetFlow("create-new");
        }

        // Handler for the Open a Collection by URL link; it differs from OnFlowCreate only in
        // sending open-uri.
        protected void OnFlowURI()
        {
            var model = DataContext as M.CollectionMountModel;
            if(model != null)
                model.SetFlow("open-uri");
        }

        #endregion // Construction

        #region ModelStateListener

        // Runs on every model state change, not only on completion, so the check below decides
        // when to act.
        protected override void OnModelStateChanged(object sender, EventArgs e)
        {
            // The base handler runs first, before this control reacts to completion.
            base.OnModelStateChanged(sender, e);
            var model = DataContext as M.CollectionMountModel;
            // Both conditions are required: a completed model without a MountPath does not
            // navigate or close. If the model stays completed with a path, every later state
            // change sends both commands again.
            if(model != null && model.IsCompleted && model.MountPath != null)
            {
                // Passing true to Trace here, unlike the constructor's call, logs the mount path
                // being navigated to.
                Trace(true, "R4548-08: mount " + model.MountPath + " completed, navigate ...");
                // Navigation is requested with the model's MountPath before the close command, so
                // the target is sent while the dialog is still open.
                SendCommand(new NavigateToDocumentUICommand(model.MountPath));
                SendCommand(new DialogCloseCommand());
            }
        }

        #endregion // ModelStateListener
    }
}
