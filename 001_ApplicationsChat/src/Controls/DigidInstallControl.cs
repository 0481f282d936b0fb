/*
 * Shows a credential setup flow for a DigidInstallModel data context through six named markup
 * templates: working, failed, available, password, repository-select and unavailable. Once a
 * DataContext of that model type is set, the control subscribes to its StateChanged event. On each
 * change, a final model makes the control send ChatDigidLoginCompleted and detach itself, while an
 * available model is effectuated at once. Dialog accept and effectuate commands also go to the
 * model's Effectuate method, and the base control handles whatever the model does not. The
 * password box named password1 gets focus after rendering, and ReadPassword reads it.
 */
using System;
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models.Abstract;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Templates;
using Applications.Chat.Commands;
using Applications.Chat.Models;

namespace Applications.Chat.Controls
{
    // Each template binds to the data context, using Status/UserName, Status/ServiceURI, Error,
    // Actions and RepositorySelector. Only the password and unavailable templates contain
    // password1, and only unavailable also has password2. The working template has no Actions bar,
    // so it offers no buttons.
    [
ControlTemplate(
"working",
@"
        <section class='.'>
            <header>
                {DORLERIA.R.DigidInstall.Header}
            </header>
            <p>
                <RotatingDotsControl />
            </p>
        </section>
    ")]
    [
ControlTemplate(
"failed",
@"
        <section class='.'>
            <header>
                {DORLERIA.R.DigidInstall.Header}
            </header>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
            <div class='HorizontalContainer ButtonBar'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
        </section>
    ")]
    [
ControlTemplate(
"available",
@"
        <section class='.'>
            <header>
                {DORLERIA.R.DigidInstall.Header}
            </header>
            <p>
                Credential is available, continue to login.
            </p>
            <div class='HorizontalContainer ButtonBar'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
        </section>
    ")]
    [
ControlTemplate(
"password",
@"
        <section class='.'>
            <header>
                {DORLERIA.R.DigidInstall.Header}
            </header>
            <p>
                Credential is available, please enter password:
            </p>
            <table class='PropertyListingTable'>
                <tr>
                    <td class='PropertyLabel'>
                        User Name
                    </td>
                    <td>
                        <ContentPresenter Content='{Status/UserName}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Password
                    </td>
                    <td>
                        <PasswordInputControl name='password1' />
                    </td>
                </tr>
            </table>
            <div class='HorizontalContainer ButtonBar'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
        </section>
    ")]
    [
ControlTemplate(
"repository-select",
@"
        <section class='.'>
            <header>
                {DORLERIA.R.DigidInstall.Header}
            </header>
            <p>
                {DORLERIA.R.DigidInstall.RepositorySelection.Before}
            </p>
            <table class='PropertyListingTable'>
                <tr>
                    <td class='PropertyLabel'>
                        User Name
                    </td>
                    <td>
                        <ContentPresenter Content='{Status/UserName}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Repository
                    </td>
                    <td>
                        <ContentPresenter Content='{RepositorySelector}' />
                    </td>
                </tr>
            </table>
            <div class='HorizontalContainer ButtonBar'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
        </section>        
    ")]
    [
ControlTemplate(
"unavailable",
@"
        <section class='.'>
            <header>
                {DORLERIA.R.DigidInstall.Unavailable.Header}
            </header>
            <div>
                {DORLERIA.R.DigidInstall.TextSection1}
            </div>
            <table class='PropertyListingTable'>
                <tr>
                    <td class='PropertyLabel'>
                        User Name
                    </td>
                    <td>
                        <ContentPresenter Content='{Status/UserName}' />
                    </td>
                </tr>
                <!-- <tr>
                    <td>
                        Key Identifier
                    </td>
                    <td>
                        <ContentPresenter Content='{Status/KeyIdentifier}' />
                    </td>
                </tr> -->
                <tr>
                    <td class='PropertyLabel'>
                        Service URL
                    </td>
                    <td>
                        <ContentPresenter Content='{Status/ServiceURI}' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Password
                    </td>
                    <td>
                        <PasswordInputControl name='password1' />
                    </td>
                </tr>
                <tr>
                    <td class='PropertyLabel'>
                        Confirm Password
                    </td>
                    <td>
                        <PasswordInputControl name='password2' />
                    </td>
                </tr>
            </table>
            <div class='HorizontalContainer ButtonBar'>
                <ItemsControl ItemsSource='{Actions}' />
            </div>
        </section>
    ")]
    partial class DigidInstallControl : InteractiveControl
    {
        protected override void RenderComplete()
        {
            base.RenderComplete();
            // The lookup returns null for templates without password1, such as working or failed,
            // so focus is set only when a password box is on screen.
            var c = this.TryGetControl("password1");
            if (c != null)
                FocusManager.SetFocus(c);
        }

        protected override bool ExecuteCommand(object command, object parameter)
        {
            var result = false;
            // A data context of another type gives null here, which skips the model and hands the
            // command straight to the base control.
            var model = this.DataContext as DigidInstallModel;
            if (model != null)
            {
                // Both dialog commands trigger the same Effectuate call. Its boolean result
                // decides whether the command counts as handled.
                if (command is DialogEffectuateUICommand || command is DialogAcceptUICommand)
                    result = model.Effectuate();
            }
            // Fallback rule: if Effectuate returns false, the command is not a dialog one, or no
            // model is present, the base control still gets a chance. For example, an accept
            // command whose Effectuate returns false ends up in base.ExecuteCommand.
            if (!result)
                result = base.ExecuteCommand(command, parameter);
            return result;
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            // The subscription is made in reaction to a DataContext change, so a model assigned
            // later is still wired to OnModelStateChanged.
            if (name == "DataContext")
            {
                var model = this.DataContext as DigidInstallModel;
                if (model != null)
                    model.StateChanged += OnModelStateChanged;
            }
        }

        internal string ReadPassword()
        {
            var c = this.TryGetControl("password1") as PasswordInputControl;
            // The plain password gets the prefix "password:", so typing abc returns
            // "password:abc". Without a password1 box the method returns null rather than an empty
            // string, which lets callers tell a missing box apart from an empty entry.
            return c != null ? "password:" + c.GetPasswordPlain() : null;
        }

        private void OnModelStateChanged(object sender, EventArgs e)
        {
            var model = this.DataContext as DigidInstallModel;
            if (model != null)
            {
                // IsFinal is checked first, so a model that is both final and available ends the
                // flow and is not effectuated again. Effectuate is called automatically only for
                // an available, non-final model.
                if (model.IsFinal)
                {
                    Trace(true, "M4691-05: @OnModelStateChanged goto workspace ...");
                    this.SendCommand(new ChatDigidLoginCompleted(), null);
                    // The completion command is sent before the parent is cleared, and clearing
                    // Parent then removes the control from its container.
                    this.Parent = null;
                }
                else if (model.IsAvailable)
                    model.Effectuate();
            }
        }
    }
}
