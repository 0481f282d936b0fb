/*
 * Drives the shell's sign-in screens in a real browser through PuppeteerSharp and checks both what
 * the page shows and which actions the page posted to the server. Each test gets a page from the
 * ShellFixture and walks the dialogs with the statically imported Steps helpers. Those helpers
 * wait for visible text rather than for fixed delays. At the end, Sent matches the recorded post
 * bodies. Names come from Unique, so tests sharing the one server do not pick each other's
 * containers. Several tests rely on server state left by an earlier browser in the same test, such
 * as a saved login or an existing container.
 */
using System.Linq;
using System.Threading.Tasks;
using PuppeteerSharp;
using PuppeteerSharp.Input;
using Xunit;
using static CatChat.Tests.Steps;

namespace CatChat.Tests
{
    /// <summary>
    /// Tests in the same xUnit collection never run in parallel with each other, so server state
    /// such as the last saved login is not changed underneath a running test.
    /// </summary>
    [Collection("shell")]
    public class SignInTests
    {
        /// <summary>
        /// Every test reaches the shell only through this fixture: OpenAsync gives a new browser
        /// page and Url is the shell's address.
        /// </summary>
        readonly ShellFixture _shell;

        public SignInTests(ShellFixture shell) { _shell = shell; }

        /// <summary>
        /// One post must contain both the quoted action and every part, as plain substrings in any
        /// order. For example, Sent(b, "pfx-open", "\"Password\":\"right\"") is true if any
        /// pfx-open post holds that fragment, even if earlier pfx-open posts held another password.
        /// With no parts, All over the empty array is true, so only the action is checked. The
        /// fragments assume JSON with no spaces around colons.
        /// </summary>
        static bool Sent(BrowserPage b, string action, params string[] parts) =>
            b.Posts.Any(p => p.Contains($"\"Action\":\"{action}\"") && parts.All(p.Contains));

        // Once with OK before a name is typed: the server's refusal shows, OK returns to the form.
        [Fact]
        public async Task CreateKeyContainer()
        {
            var b = await _shell.OpenAsync();
            var name = Unique();
            await StartKeyFileAsync(b);
            // When the form opens on a listing of existing containers, Create new switches it to
            // the create form; otherwise the create form is already shown.
            if (await b.Page.QuerySelectorAsync(".LoginControl .PropertyListingTable") != null)
                await PickAsync(b, ".LoginControl", "Create new");
            await b.ShownAsync(".LoginControl input.TextInputControl");
            // OK is pressed before anything is typed and without waiting for the enabled state,
            // since enabled defaults to false. The empty request therefore reaches the server and
            // its error code appears.
            await OkAsync(b);
            await WaitTextAsync(b, ".LoginControl", "E5104-01");
            // The second OK dismisses the refusal and returns to the form. The later OkAsync(b,
            // true) waits for the enabled button, which needs the filled form.
            await OkAsync(b);
            await FillContainerFormAsync(b, ".WelcomeControl", name, "pw1");
            await OkAsync(b, true);

            // The Workspace header only appears once the container exists and the session has
            // started; the container's name shows up as an element's title.
            await WaitTextAsync(b, ".WelcomeControl header", "Workspace");
            await b.ShownAsync($".WelcomeControl [title='{name}']");
            // The "http" prefix only proves that a repository URL was sent, not which one.
            Assert.True(Sent(b, "pfx-create", $"\"UserName\":\"{name}\"", "\"Password\":\"pw1\"", "\"Repository\":\"http"));
        }

        // Once with a wrong password: the refusal shows, OK returns to the form.
        [Fact]
        public async Task LogInWithKeyContainer()
        {
            var name = Unique();
            // A first browser creates the container with the password "right" and logs out, so the
            // container stays on the server for the picker below.
            var b = await SignedInAsync(_shell, name, "right");
            await LogOutAsync(b);

            await StartKeyFileAsync(b);
            // The container is picked by its unique name, so containers left by other tests cannot
            // be chosen by mistake.
            await PickAsync(b, ".LoginControl", name);
            await b.Page.TypeAsync(".LoginControl input.PasswordInputControl", "wrong");
            await OkAsync(b);
            await WaitTextAsync(b, ".LoginControl", "the password does not open");
            // The refusal is closed, and the password field must be shown again before typing,
            // because typing into a field that is not yet there fails.
            await OkAsync(b);
            await b.ShownAsync(".LoginControl input.PasswordInputControl");
            await b.Page.TypeAsync(".LoginControl input.PasswordInputControl", "right");
            await OkAsync(b);
            await SessionAsync(b);

            await WaitTextAsync(b, ".ApplicationHeader", name);
            // Both the wrong and the right password were posted; Sent passes on the second post.
            Assert.True(Sent(b, "pfx-open", $"\"UserName\":\"{name}\"", "\"Password\":\"right\""));
        }

        // The started session shows the user and its repository; OK mounts the inventory and shows the workspace.
        [Fact]
        public async Task StartSessionAndMountWorkspace()
        {
            var b = await _shell.OpenAsync();
            var name = Unique();
            await CreateContainerAsync(b, name, "pw");
            await WaitTextAsync(b, ".WelcomeControl header", "Workspace");
            await WaitTextAsync(b, ".WelcomeControl", "local repository of");
            // Before the session is accepted no workspace items exist, so the removal of the
            // welcome dialog below follows the accept step only.
            Assert.Null(await b.Page.QuerySelectorAsync(".WorkspaceItemControl"));

            await SessionAsync(b);

            // The login carries the unique name and SaveSettings true. Only one post needs to hold
            // both.
            Assert.True(Sent(b, "session-login", $"\"UserName\":\"{name}\"", "\"SaveSettings\":true"));
            Assert.True(Sent(b, "inventory-mount"));
            Assert.Null(await b.Page.QuerySelectorAsync(".WelcomeControl"));
        }

        // A signed-in, mounted session opens straight on the workspace, without the sign-in dialog.
        [Fact]
        public async Task FirstScreenOfAMountedSessionIsTheWorkspace()
        {
            var b = await SignedInAsync(_shell);
            // The posts are cleared under a lock on the list itself, so the assertions below only
            // see what the reload posted.
            lock (b.Posts) b.Posts.Clear();
            await b.Page.ReloadAsync();

            await b.ShownAsync(".WorkspaceItemControl");
            Assert.Null(await b.Page.QuerySelectorAsync(".WelcomeControl"));
            Assert.True(Sent(b, "session-status"));
            // A page whose session is already mounted asks for the status only and does not try
            // the saved login.
            Assert.False(Sent(b, "session-try-autologin"));
        }

        // Another browser resumes the saved login of the last sign-in.
        [Fact]
        public async Task ResumeLoginAutomatically()
        {
            var name = Unique();
            // Only the server-side effect of this sign-in is needed; its page is dropped and a
            // fresh browser is opened.
            await SignedInAsync(_shell, name);
            var b = await _shell.OpenAsync();

            // The new browser did no sign-in steps of its own. Reaching the workspace with this
            // name means the saved login was resumed.
            await b.ShownAsync(".WorkspaceItemControl");
            await WaitTextAsync(b, ".ApplicationHeader", name);
            Assert.True(Sent(b, "session-try-autologin"));
            Assert.True(Sent(b, "inventory-mount"));
        }

        // The providers are listed; the key file's form cancelled returns to the list.
        [Fact]
        public async Task ChooseHowToSignIn()
        {
            var b = await _shell.OpenAsync();
            await StartKeyFileAsync(b);
            // Leaving the key container form can take more than one Cancel. Up to three tries,
            // half a second apart, stop as soon as the provider list is shown. If the list is
            // still missing after the third try, WaitTextAsync below fails by timeout.
            for (var i = 0; i < 3 && await b.Page.QuerySelectorAsync(".WelcomeControl .SelectionPanel") == null; i++)
            {
                await CancelAsync(b);
                await Task.Delay(500);
            }

            await WaitTextAsync(b, ".WelcomeControl", "Choose how to sign in");
            // Each provider name must be visible in the selection panel. They are checked one by
            // one, each with its own timeout.
            foreach (var provider in new[] { "Key container", "Import a credential", "DigiD" })
                await WaitTextAsync(b, ".WelcomeControl .SelectionPanel", provider);
            Assert.True(Sent(b, "auth-service-listing"));
        }

        // The DigiD provider leads to the stand-in's login page, which returns with the flow to the DigiD screen.
        [Fact]
        public async Task SignInThroughExternalProvider()
        {
            var b = await _shell.OpenAsync();
            // Unique("d") gives "d" followed by ten hex digits, which serves as the user name
            // typed on the external login page.
            var user = Unique("d");
            await DigidAsync(b, user);

            // After the external page posts back, the browser is on exactly the shell's own URL,
            // with nothing appended to it.
            Assert.Equal(_shell.Url, b.Page.Url);
            await WaitTextAsync(b, ".DigidInstallControl", user);
            Assert.True(Sent(b, "digid-status", $"\"UserName\":\"{user}\"", "@/digid"));
        }

        // A new DigiD credential is installed and logged in; the next time its password opens it, once wrong.
        [Fact]
        public async Task InstallAndLogInDigidCredential()
        {
            var b = await _shell.OpenAsync();
            var user = Unique("d");
            await DigidAsync(b, user);
            // The install form has two password fields in document order, and both receive the
            // same password.
            var passwords = await b.Page.QuerySelectorAllAsync(".DigidInstallControl input[type=password]");
            await passwords[0].TypeAsync("pw");
            await passwords[1].TypeAsync("pw");
            await ClickAsync(b, ".DigidInstallControl .ActionCommandButton", "OK");
            // The first OK installs the credential and shows its local repository; the second OK
            // enters the workspace.
            await WaitTextAsync(b, ".DigidInstallControl", "local repository of");
            await ClickAsync(b, ".DigidInstallControl .ActionCommandButton", "OK");
            await b.ShownAsync(".WorkspaceItemControl");
            await WaitTextAsync(b, ".ApplicationHeader", user);

            // A second pass for the same user finds the installed credential, so the screen asks
            // for its password instead of installing again.
            await DigidAsync(b, user);
            await WaitTextAsync(b, ".DigidInstallControl", "please enter password");
            await b.Page.TypeAsync(".DigidInstallControl input[type=password]", "wrong");
            await ClickAsync(b, ".DigidInstallControl .ActionCommandButton", "OK");
            await WaitTextAsync(b, ".DigidInstallControl", "the password does not open");
            await ClickAsync(b, ".DigidInstallControl .ActionCommandButton", "OK");
            await WaitTextAsync(b, ".DigidInstallControl", "please enter password");
            await b.Page.TypeAsync(".DigidInstallControl input[type=password]", "pw");
            await ClickAsync(b, ".DigidInstallControl .ActionCommandButton", "OK");
            await b.ShownAsync(".WorkspaceItemControl");
            await WaitTextAsync(b, ".ApplicationHeader", user);
            // The certificate request carries the password with a "password:" prefix, so the
            // fragment to match is password:pw rather than pw.
            Assert.True(Sent(b, "digid-certreq", "\"Password\":\"password:pw\""));
            Assert.True(Sent(b, "digid-login", $"\"UserName\":\"{user}\"", "\"Repository\":\"http"));
        }

        // Away from the sign-in dialog (the logo opens the workspace root), the header's login returns to it.
        [Fact]
        public async Task LogInFromTheHeader()
        {
            var b = await _shell.OpenAsync();
            await StartKeyFileAsync(b);
            // Clicking the header logo while the key container form is open leaves the sign-in
            // dialog for the workspace root.
            await ClickAsync(b, ".ApplicationHeader .HorizontalContainer", "CatChat");
            await b.ShownAsync(".WorkspaceItemControl");
            Assert.Null(await b.Page.QuerySelectorAsync(".WelcomeControl"));

            // The session status control's Log in button brings the dialog back and hides the
            // workspace again.
            await ClickAsync(b, ".SessionStatusControl .ActionCommandButton", "Log in");
            await b.ShownAsync(".WelcomeControl .LoginControl");
            Assert.Null(await b.Page.QuerySelectorAsync(".WorkspaceItemControl"));
        }

        // Logging out ends the session and the saved login: a new browser is asked to sign in.
        [Fact]
        public async Task LogOut()
        {
            var b = await SignedInAsync(_shell);
            await LogOutAsync(b);

            Assert.True(Sent(b, "session-logout"));
            // This is a new browser: if the saved login had survived, it would open on the
            // workspace instead of the provider list.
            var other = await _shell.OpenAsync();
            await other.ShownAsync(".WelcomeControl .SelectionPanel");
            Assert.Null(await other.Page.QuerySelectorAsync(".WorkspaceItemControl"));
        }

        // Once with a wrong password: another identity's container is opened in a dialog; the session stays.
        [Fact]
        public async Task OpenAnotherIdentity()
        {
            var other = Unique();
            // The other identity is created in its own browser and left signed in, so its
            // container exists on the server; that page is not kept.
            await SignedInAsync(_shell, other, "other");
            var name = Unique();
            var b = await SignedInAsync(_shell, name);

            await ClickAsync(b, ".WorkspaceItemControl .ActionCommandButton", "Open identity");
            await ClickAsync(b, ".DialogContainer .LoginControl button", "Use PFX File");
            await PickAsync(b, ".DialogContainer .LoginControl", other);
            await b.Page.TypeAsync(".DialogContainer .LoginControl input.PasswordInputControl", "wrong");
            // The scope keeps the OK lookup inside the dialog, so the sign-in screen's buttons are
            // never matched.
            await OkAsync(b, scope: ".DialogContainer");
            await WaitTextAsync(b, ".DialogContainer", "the password does not open");
            await OkAsync(b, scope: ".DialogContainer");
            await b.ShownAsync(".DialogContainer .LoginControl input.PasswordInputControl");
            await b.Page.TypeAsync(".DialogContainer .LoginControl input.PasswordInputControl", "other");
            await OkAsync(b, scope: ".DialogContainer");

            // The dialog's login control hides only once the container was opened.
            await b.Page.WaitForSelectorAsync(".DialogContainer .LoginControl", new WaitForSelectorOptions { Hidden = true });
            Assert.True(Sent(b, "pfx-open", $"\"UserName\":\"{other}\"", "\"Password\":\"other\""));
            // The header still shows the signed-in user, so opening another identity did not
            // replace the session.
            await WaitTextAsync(b, ".ApplicationHeader", name);
        }

        // The identities opened in the session are listed, the signed-in one and one opened beside it.
        [Fact]
        public async Task ListMyIdentities()
        {
            var name = Unique();
            var b = await SignedInAsync(_shell, name);
            var second = Unique();
            await ClickAsync(b, ".WorkspaceItemControl .ActionCommandButton", "Open identity");
            await ClickAsync(b, ".DialogContainer .LoginControl button", "Create new PFX File");
            await FillContainerFormAsync(b, ".DialogContainer", second, "pw");
            // The arguments are positional: true waits for the enabled OK, and the scope is the
            // dialog.
            await OkAsync(b, true, ".DialogContainer");
            await b.Page.WaitForSelectorAsync(".DialogContainer .LoginControl", new WaitForSelectorOptions { Hidden = true });

            await ClickAsync(b, ".WorkspaceItemControl .ActionCommandButton", "Identities");
            await WaitTextAsync(b, ".ApplicationControl", second);
            await WaitTextAsync(b, ".ApplicationControl", "Principals");
            // The signed-in user's name must be in the principals table alongside the second
            // identity.
            Assert.Contains(name, await b.TextAsync(".TableControlBody"));
            Assert.True(Sent(b, "principal-listing"));
        }

        // Once with OK before a transfer code and once with a wrong one: the credential exported with a
        // chosen transfer code in a resumed login is imported in another browser, whose session then starts on a
        // picked repository.
        [Fact]
        public async Task ExportAndImportCredential()
        {
            var name = Unique();
            // Signing in saves a login on the server, so the browser opened next resumes it
            // without sign-in steps and can start the export directly.
            await SignedInAsync(_shell, name);
            var b = await _shell.OpenAsync();
            await ClickAsync(b, ".WorkspaceItemControl .ActionCommandButton", "Export");
            await WaitTextAsync(b, ".DialogContainer", "local repository of");
            // OK before any transfer code is entered brings up the server's error code; the second
            // OK returns to the code field.
            await OkAsync(b, scope: ".DialogContainer");
            await WaitTextAsync(b, ".DialogContainer", "E5108-02");
            await OkAsync(b, scope: ".DialogContainer");
            await b.ShownAsync(".DialogContainer input[type=password]");
            // The transfer code is made unique with the user name so that it cannot match another
            // run's export.
            await b.Page.TypeAsync(".DialogContainer input[type=password]", "code-" + name);
            await OkAsync(b, scope: ".DialogContainer");
            await WaitTextAsync(b, ".DialogContainer .TransferCode", "code-" + name);
            Assert.True(Sent(b, "user-export", $"\"LogicalPath\":\"@/contacts/{name}\""));
            // Logging out ends the saved login, so the next browser starts on the provider list,
            // where the import can be chosen.
            await LogOutAsync(b);
            b = await _shell.OpenAsync();

            await ClickAsync(b, ".WelcomeControl .SelectionPanel", "Import a credential");
            await b.ShownAsync(".UserCredentialImportControl input[type=password]");
            // The import form's text inputs are found by position. The second to last takes the
            // transfer code and the last takes the user name, whatever fields come before them.
            var texts = await b.Page.QuerySelectorAllAsync(".UserCredentialImportControl input.TextInputControl");
            await texts[texts.Length - 2].TypeAsync("wrong");
            await texts[texts.Length - 1].TypeAsync(name);
            await b.Page.TypeAsync(".UserCredentialImportControl input[type=password]", "new");
            await OkAsync(b);
            await WaitTextAsync(b, ".WelcomeControl", "the transfer code does not open");
            await OkAsync(b);
            await b.ShownAsync(".UserCredentialImportControl input[type=password]");
            texts = await b.Page.QuerySelectorAllAsync(".UserCredentialImportControl input.TextInputControl");
            // A triple click selects the field's current text, so the typed code replaces "wrong"
            // instead of being appended to it.
            await texts[texts.Length - 2].ClickAsync(new ClickOptions { Count = 3 });
            await texts[texts.Length - 2].TypeAsync("code-" + name);
            await b.Page.TypeAsync(".UserCredentialImportControl input[type=password]", "new");
            await OkAsync(b);
            await WaitTextAsync(b, ".WelcomeControl", "The credential was imported");
            await OkAsync(b);
            // After the import a Repository choice is shown; OK accepts the repository shown, and
            // SessionAsync then accepts the started session.
            await WaitTextAsync(b, ".WelcomeControl header", "Repository");
            await OkAsync(b);
            await SessionAsync(b);

            await WaitTextAsync(b, ".ApplicationHeader", name);
            // The session started on a repository sent as an http URL.
            Assert.True(Sent(b, "repository-home", "\"Repository\":\"http"));
            Assert.True(Sent(b, "user-import", $"\"UserName\":\"{name}\"", "\"Password\":\"new\""));
        }
    }
}
