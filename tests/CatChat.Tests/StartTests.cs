/*
 * Checks in one browser that the start page shows the header with its session status and search
 * field, posts session-status, and has recorded no page errors.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace CatChat.Tests
{
    [Collection("shell")]
    public class StartTests
    {
        readonly ShellFixture _shell;

        public StartTests(ShellFixture shell) { _shell = shell; }

        [Fact]
        public async Task StartPageShowsTheApplicationAndAsksForTheSession()
        {
            var b = await _shell.OpenAsync();

            await b.ShownAsync(".ApplicationControl .ApplicationHeader .SessionStatusControl");
            await b.ShownAsync(".ApplicationHeader .SearchArgumentControl input");
            Assert.Contains("CatChat", await b.TextAsync(".ApplicationHeader"));
            Assert.Contains(b.Posts, p => p.Contains("\"Action\":\"session-status\""));
            // The errors are read right after the waits, so only errors raised up to this point
            // are counted.
            Assert.Empty(b.Errors);
        }
    }
}
