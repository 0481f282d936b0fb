using System;
using System.Threading.Tasks;
using PuppeteerSharp;

namespace CatChat.Tests
{
    /// <summary>
    /// Steps a user takes that many tests share: signing in and out, clicking by text, the dialog buttons.
    /// </summary>
    public static class Steps
    {
        public static string Unique(string prefix = "u") => prefix + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// Opens the start page in a new browser, creates a key container with a unique name (or the given one) and
        /// password, logs in with it and waits until the workspace is shown. The container's name is the user's UPN.
        /// </summary>
        public static async Task<BrowserPage> SignedInAsync(ShellFixture shell, string name = null, string password = "secret")
        {
            var b = await shell.OpenAsync();
            await CreateContainerAsync(b, name ?? Unique(), password);
            await SessionAsync(b);
            return b;
        }

        /// <summary>
        /// From the start page to the key container form of the key-file provider. A login kept from an earlier
        /// sign-in on this server (auto-login) is logged out first.
        /// </summary>
        public static async Task StartKeyFileAsync(BrowserPage b)
        {
            await b.Page.WaitForSelectorAsync(".WelcomeControl .SelectionPanel, .WorkspaceItemControl", new WaitForSelectorOptions { Visible = true, Timeout = 30000 });
            if (await b.Page.QuerySelectorAsync(".WorkspaceItemControl") != null)
                await LogOutAsync(b);
            await b.ShownAsync(".WelcomeControl .SelectionPanel");
            await ClickAsync(b, ".WelcomeControl .SelectionPanel", "Key container");
            await b.ShownAsync(".LoginControl table");
        }

        /// <summary>The key-file provider's create form, filled in and sent.</summary>
        public static async Task CreateContainerAsync(BrowserPage b, string name, string password)
        {
            await StartKeyFileAsync(b);
            if (await b.Page.QuerySelectorAsync(".LoginControl .PropertyListingTable") != null)
                await PickAsync(b, ".LoginControl", "Create new");
            await FillContainerFormAsync(b, ".WelcomeControl", name, password);
            await OkAsync(b, true);
        }

        /// <summary>
        /// Fills in the key container create form inside scope once its repository is chosen. The form moves the
        /// focus to the name field whenever it changes, so the password goes first.
        /// </summary>
        public static async Task FillContainerFormAsync(BrowserPage b, string scope, string name, string password)
        {
            var input = scope + " .LoginControl input.TextInputControl";
            await b.ShownAsync(input);
            await WaitTextAsync(b, scope + " .LoginControl .SelectionControlHeader", "Repository");
            await b.Page.WaitForFunctionAsync("s => document.activeElement === document.querySelector(s)", input);
            await b.Page.TypeAsync(scope + " .LoginControl input.PasswordInputControl", password);
            await b.Page.TypeAsync(input, name);
        }

        /// <summary>
        /// From the start page through the stand-in's DigiD page, as the given user, back to the start page's DigiD
        /// screen.
        /// </summary>
        public static async Task DigidAsync(BrowserPage b, string user)
        {
            await b.Page.WaitForSelectorAsync(".WelcomeControl .SelectionPanel, .WorkspaceItemControl", new WaitForSelectorOptions { Visible = true, Timeout = 30000 });
            if (await b.Page.QuerySelectorAsync(".WorkspaceItemControl") != null)
                await LogOutAsync(b);
            await ClickAsync(b, ".WelcomeControl .SelectionPanel", "DigiD");
            await b.ShownAsync("input[name=UserName]");
            await b.Page.TypeAsync("input[name=UserName]", user);
            await Task.WhenAll(b.Page.WaitForNavigationAsync(), b.Page.ClickAsync("button[type=submit]"));
            await b.ShownAsync(".DigidInstallControl");
        }

        /// <summary>Accepts the started session (user and repository shown) and waits for the workspace.</summary>
        public static async Task SessionAsync(BrowserPage b)
        {
            await WaitTextAsync(b, ".WelcomeControl header", "Workspace");
            await OkAsync(b);
            await b.ShownAsync(".WorkspaceItemControl");
        }

        /// <summary>Logs out from the header's menu and waits for the sign-in choice.</summary>
        public static async Task LogOutAsync(BrowserPage b)
        {
            await b.ShownAsync(".ApplicationHeader .ActionCommandButton");
            await ClickAsync(b, ".ApplicationHeader .ActionCommandButton", "Actions");
            await ClickAsync(b, ".ContextMenuContainer .MenuItem", "Log out");
            await b.ShownAsync(".WelcomeControl .SelectionPanel");
        }

        /// <summary>Opens the drop-down of the selector inside scope and picks the item showing text.</summary>
        public static async Task PickAsync(BrowserPage b, string scope, string text)
        {
            await b.ShownAsync(scope + " .SelectionControlHeader .ActionsMenuButtonControl");
            await b.Page.ClickAsync(scope + " .SelectionControlHeader .ActionsMenuButtonControl");
            await ClickAsync(b, scope + " .DropDownRow .SelectionItemControl", text);
        }

        /// <summary>The OK button of the sign-in screen (or of scope, e.g. ".DialogContainer"); enabled: wait until the form enables it.</summary>
        public static async Task OkAsync(BrowserPage b, bool enabled = false, string scope = ".WelcomeControl")
        {
            var e = enabled ? ".ActionButtonEnabled" : "";
            await ClickAsync(b, $"{scope} .ActionButtonContainer .ActionCommandButton{e}, {scope} .ButtonBar .ActionCommandButton{e}", "OK");
        }

        public static Task CancelAsync(BrowserPage b, string scope = ".WelcomeControl") =>
            ClickAsync(b, $"{scope} .ActionButtonContainer .ActionCommandButton, {scope} .ButtonBar .ActionCommandButton", "Cancel");

        /// <summary>Waits for a shown element matching selector whose text contains text, and clicks it.</summary>
        public static async Task ClickAsync(BrowserPage b, string selector, string text)
        {
            var e = await b.Page.WaitForFunctionAsync(
                "(s, t) => [...document.querySelectorAll(s)].find(e => e.offsetParent !== null && e.innerText.includes(t))",
                new WaitForFunctionOptions { Timeout = 30000 }, selector, text);
            await ((IElementHandle)e).ClickAsync();
        }

        /// <summary>Waits until a shown element matching selector contains text.</summary>
        public static Task WaitTextAsync(BrowserPage b, string selector, string text, int timeout = 30000) =>
            b.Page.WaitForFunctionAsync(
                "(s, t) => [...document.querySelectorAll(s)].some(e => e.offsetParent !== null && e.innerText.includes(t))",
                new WaitForFunctionOptions { Timeout = timeout }, selector, text);
    }
}
