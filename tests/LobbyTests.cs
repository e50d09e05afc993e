using Domain.Entities;
using UiKit.Toast;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The lobby driven through the example's commands, as a user does: what the screen shows
    /// after each click.
    /// </summary>
    public class LobbyTests
    {
        private static void Do(TestHost host, params string[] commands)
        {
            foreach (var command in commands)
                Assert.Equal("", host.Run(command));
        }

        private static void Shows(TestHost host, string text, bool shown = true) =>
            Assert.True(host.Until(() => host.Screen().Contains(text) == shown), $"{(shown ? "no" : "still")} {text} in:\n{host.Screen()}");

        private static void SignIn(TestHost host, string password = "anna-pass") =>
            Do(host, "click ButtonsBarView ClickSignIn", "type Login anna@example.com", $"type Password {password}",
                "click AuthDesktopView ClickLogin");

        [Fact]
        public void SigningIn_ShowsTheRefusal_ThenTheUsersEstates()
        {
            using var host = TestHost.Start();
            SignIn(host, "wrong");
            Shows(host, "\"Wrong login or password\"");

            Do(host, "type Password anna-pass", "click AuthDesktopView ClickLogin");
            Shows(host, "AuthDesktopView", false);
            Shows(host, "\"My estates\"");
            Shows(host, "\"Riverside flat\"");
            Shows(host, "\"Country house\"");
            Shows(host, "SignIn \"Sign in\"", false);
        }

        [Fact]
        public void TheLobby_ShowsThePortfolio_BeforeSigningIn()
        {
            using var host = TestHost.Start();
            Shows(host, "\"Portfolio\"");
            Shows(host, "\"Showroom\"");
            Shows(host, "\"Seaside villa\"");
            Shows(host, "Tabs", false);
        }

        [Fact]
        public void MoreThanSixEstates_ArePaged()
        {
            using var host = TestHost.Start();
            var server = ToursServer.Server.Current;
            try
            {
                var portfolio = (Newtonsoft.Json.Linq.JArray) server.Data["portfolio"];
                foreach (var id in new[] { 11, 12, 13, 11, 12 })
                    portfolio.Add(id);
                Do(host, "click TabEstatesView ClickPortfolio");
                Shows(host, "\"1/2\"");
                Shows(host, "\"Loft on Mill Street\"");

                Do(host, "click PageViewExtended NextPage");
                Shows(host, "\"2/2\"");
                Shows(host, "\"Showroom\"", false);
                Shows(host, "\"Country house\"");
                Do(host, "click PageViewExtended PreviousPage");
                Shows(host, "\"Showroom\"");
            }
            finally
            {
                server.Reload();
            }
        }

        [Fact]
        public void OpeningAnEstate_ShowsItsTours_AndLaunchingOnePlaysIt()
        {
            using var host = TestHost.Start();
            SignIn(host);
            Shows(host, "\"Riverside flat\"");
            Do(host, "click EstateBadgeView Click");
            Shows(host, "\"Riverside flat: living room\"");
            Shows(host, "\"Riverside flat: terrace\"");
            Shows(host, "Back \"Back\"");

            Do(host, "click TourBadgeView ClickLaunch");
            Shows(host, "TourPlayerNavigator");
            Shows(host, "Title \"Riverside flat");
            Shows(host, "ToLobby \"To lobby\"");
        }

        [Fact]
        public void ATypedId_LaunchesThatTour_AndATextWithoutOne_ShowsTheProblem()
        {
            using var host = TestHost.Start();
            SignIn(host);
            Shows(host, "\"Riverside flat\"");
            Do(host, "click ButtonsBarView ClickLaunchById", "type Input the terrace", "click LaunchByIdDesktopView ClickLaunch");
            Shows(host, "\"No tour id in \"the terrace\".\"");

            Do(host, "type Input https://tours-ru.example/tour/102", "click LaunchByIdDesktopView ClickLaunch");
            Shows(host, "LaunchByIdDesktopView", false);
            Shows(host, "TourPlayerNavigator");
            Shows(host, "Title \"Riverside flat: terrace\"");
        }

        [Fact]
        public void TheSettings_ShowWhoIsSignedIn_AndChangeTheLanguage()
        {
            using var host = TestHost.Start();
            SignIn(host);
            Shows(host, "\"Riverside flat\"");
            Do(host, "click ButtonsBarView ClickSettings");
            Shows(host, "\"Signed in as Anna\"");
            Shows(host, "\"Language: English\"");

            Do(host, "click SettingsView ClickLanguage");
            Shows(host, "\"Язык: Русский\"");
            Assert.Equal("ru", Cfg.Lang.Value<string>());

            Do(host, "click LogoutView ClickLogout");
            Shows(host, "SettingsConnectedView", false);
            Shows(host, "AuthDesktopView");
            Shows(host, "\"Портфолио\"");
        }

        [Fact]
        public void SwitchingTheRegion_SavesIt_AndTheDomainsFollow()
        {
            using var host = TestHost.Start();
            Shows(host, "\"Region: RU\"");
            Do(host, "click JurisdictionSetRuView ClickCom");
            Shows(host, "\"Region: COM\"");
            Assert.Equal("https://tours-com.example/api/", Cfg.ApiDomain.Value<string>());
            Shows(host, "\"Showroom\"");

            host.Restart();
            Shows(host, "\"Region: COM\"");
        }

        [Fact]
        public void TheUpdate_IsShown_AndSkippingHidesIt()
        {
            using var host = TestHost.Start();
            Shows(host, "\"Version 2.1 is out: faster downloads.\"");
            Shows(host, "SkipButton \"Skip\"");
            Do(host, "click UpdateView ClickSkip");
            Shows(host, "An update is available", false);
        }

        [Fact]
        public void AToast_IsShownForItsDuration()
        {
            using var host = TestHost.Start();
            host.Resolve<ToastUseCase>().InfoToast("Tour saved");
            Shows(host, "\"Tour saved\"");
            Do(host, $"wait {Toast.Long + 1}");
            Shows(host, "\"Tour saved\"", false);
        }

        [Fact]
        public void ADownloadedTour_IsListedInTheDownloadManager_AndDeletingRemovesIt()
        {
            using var host = TestHost.Start();
            SignIn(host);
            Shows(host, "\"Riverside flat\"");
            Do(host, "click EstateBadgeView Click");
            Shows(host, "\"Riverside flat: living room\"");
            Do(host, "click TourBadgeView ClickDownload");
            Shows(host, "\"Offline\"");

            Do(host, "click ButtonsBarView ClickSettings");
            Shows(host, "\"Tours offline: 1\"");
            Do(host, "click OpenDownloadManagerView ClickOpen");
            Shows(host, "DownloadManagerView");
            Do(host, "click DownloadManagerView ClickBack");
            Shows(host, "SettingsConnectedView");
            Do(host, "click OpenDownloadManagerView ClickOpen");
            Do(host, "click TourBadgeView ClickDelete");
            Shows(host, "\"No tours downloaded.\"");
        }
    }
}
