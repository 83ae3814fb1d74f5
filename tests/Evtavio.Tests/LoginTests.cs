/*
 * Checks that a known user passes from the login page to the list, and that a refused login leaves
 * the app on the login page.
 */
using FormsPlatform;
using Evtavio.Views;
using Xunit;

namespace Evtavio.Tests
{
    public class LoginTests : HostTest
    {
        [Fact]
        public void KnownUserReachesMainPage()
        {
            Start(Site.Url);
            Assert.IsType<LoginPage>(Program.Shown);
            Login("inspector", "Harbour-2026");
            Wait(() => Program.Shown is ItemsPage);
            // While logging in, the hud shows with empty text and progress -1. It is dismissed
            // before the list page is shown.
            Assert.Matches("hud:  -1 \\s+hud: dismissed\\s+page: ItemsPage", Output);
        }

        [Theory]
        [InlineData("inspector", "wrong", true)]
        [InlineData("inspector", "Harbour-2026", false)]
        public void RefusedLoginStaysOnLoginPage(string username, string password, bool siteAnswers)
        {
            // When the site should not answer, the app is pointed at a free port with nothing
            // listening. That case must end with the same alert as a wrong password.
            Start(siteAnswers ? Site.Url : "http://127.0.0.1:" + FreePort());
            Login(username, password);
            Wait(() => Output.Contains("alert: Login failed"));
            Assert.Contains("hud: dismissed", Output);
            Assert.IsType<LoginPage>(Program.App.MainPage);
        }
    }
}
