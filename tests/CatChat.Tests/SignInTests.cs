using System.Linq;
using System.Threading.Tasks;
using Xunit;
using static CatChat.Tests.Steps;

namespace CatChat.Tests
{
    [Collection("shell")]
    public class SignInTests
    {
        readonly ShellFixture _shell;

        public SignInTests(ShellFixture shell) { _shell = shell; }

        static bool Sent(BrowserPage b, string action, params string[] parts) =>
            b.Posts.Any(p => p.Contains($"\"Action\":\"{action}\"") && parts.All(p.Contains));

        // C05, once with OK before a name is typed: the server's refusal shows, OK returns to the form.
        [Fact]
        public async Task CreateKeyContainer()
        {
            var b = await _shell.OpenAsync();
            var name = Unique();
            await StartKeyFileAsync(b);
            if (await b.Page.QuerySelectorAsync(".LoginControl .PropertyListingTable") != null)
                await PickAsync(b, ".LoginControl", "Create new");
            await b.ShownAsync(".LoginControl input.TextInputControl");
            await OkAsync(b);
            await WaitTextAsync(b, ".LoginControl", "E5104-01");
            await OkAsync(b);
            await b.ShownAsync(".LoginControl input.TextInputControl");
            await b.Page.TypeAsync(".LoginControl input.TextInputControl", name);
            await b.Page.TypeAsync(".LoginControl input.PasswordInputControl", "pw1");
            await OkAsync(b, true);

            await WaitTextAsync(b, ".WelcomeControl header", "Workspace");
            await b.ShownAsync($".WelcomeControl [title='{name}']");
            Assert.True(Sent(b, "pfx-create", $"\"UserName\":\"{name}\"", "\"Password\":\"pw1\"", "\"Repository\":\"http"));
        }

        // C04, once with a wrong password: the refusal shows, OK returns to the form.
        [Fact]
        public async Task LogInWithKeyContainer()
        {
            var name = Unique();
            var b = await SignedInAsync(_shell, name, "right");
            await LogOutAsync(b);

            await StartKeyFileAsync(b);
            await PickAsync(b, ".LoginControl", name);
            await b.Page.TypeAsync(".LoginControl input.PasswordInputControl", "wrong");
            await OkAsync(b);
            await WaitTextAsync(b, ".LoginControl", "the password does not open");
            await OkAsync(b);
            await b.ShownAsync(".LoginControl input.PasswordInputControl");
            await b.Page.TypeAsync(".LoginControl input.PasswordInputControl", "right");
            await OkAsync(b);
            await SessionAsync(b);

            await b.ShownAsync($".ApplicationHeader [title='{name}']");
            Assert.True(Sent(b, "pfx-open", $"\"UserName\":\"{name}\"", "\"Password\":\"right\""));
        }

        // C08: the started session shows the user and its repository; OK mounts the inventory and shows the workspace.
        [Fact]
        public async Task StartSessionAndMountWorkspace()
        {
            var b = await _shell.OpenAsync();
            var name = Unique();
            await CreateContainerAsync(b, name, "pw");
            await WaitTextAsync(b, ".WelcomeControl header", "Workspace");
            await WaitTextAsync(b, ".WelcomeControl", "local repository of");
            Assert.Null(await b.Page.QuerySelectorAsync(".WorkspaceItemControl"));

            await SessionAsync(b);

            Assert.True(Sent(b, "session-login", $"\"UserName\":\"{name}\"", "\"SaveSettings\":true"));
            Assert.True(Sent(b, "inventory-mount"));
            Assert.Null(await b.Page.QuerySelectorAsync(".WelcomeControl"));
        }
    }
}
