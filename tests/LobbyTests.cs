using System.Collections.Generic;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Toast;
using UniRx;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The lobby driven through the example's commands, as a user does: what the screen shows
    /// after each click.
    /// </summary>
    public class LobbyTests
    {
        [Fact]
        public void SigningIn_ShowsTheRefusal_ThenTheUsersEstates()
        {
            using var host = TestHost.Start();
            host.SignIn("wrong");
            // The auth form stays open after a refusal, so the retry below only retypes the
            // password.
            host.Shows("\"Wrong login or password\"");

            host.Do("type Password anna-pass", "click AuthDesktopView ClickLogin");
            host.Shows("AuthDesktopView", false);
            host.Shows("\"My estates\"");
            host.Shows("\"Riverside flat\"");
            host.Shows("\"Country house\"");
            host.Shows("SignIn \"Sign in\"", false);
        }

        [Fact]
        public void TheLobby_ShowsThePortfolio_BeforeSigningIn()
        {
            using var host = TestHost.Start();
            host.Shows("\"Portfolio\"");
            host.Shows("\"Showroom\"");
            host.Shows("\"Seaside villa\"");
            // Before sign-in the portfolio is listed with no Tabs view on screen.
            host.Shows("Tabs", false);
        }

        [Fact]
        public void MoreThanSixEstates_ArePaged()
        {
            using var host = TestHost.Start();
            var server = ToursServer.Server.Current;
            try
            {
                var portfolio = (Newtonsoft.Json.Linq.JArray) server.Data["portfolio"];
                // Five more ids, repeats included, push the portfolio past one page of six;
                // clicking the tab again makes the lobby read the edited data.
                foreach (var id in new[] { 11, 12, 13, 11, 12 })
                    portfolio.Add(id);
                host.Do("click TabEstatesView ClickPortfolio");
                host.Shows("\"1/2\"");
                host.Shows("\"Loft on Mill Street\"");

                // The second page holds the rest: Showroom from the first page is gone and Country
                // house is there.
                host.Do("click PageViewExtended NextPage");
                host.Shows("\"2/2\"");
                host.Shows("\"Showroom\"", false);
                host.Shows("\"Country house\"");
                host.Do("click PageViewExtended PreviousPage");
                host.Shows("\"Showroom\"");
            }
            finally
            {
                // Reload restores the server's portfolio for later tests, since the server is
                // shared.
                server.Reload();
            }
        }

        [Fact]
        public void OpeningAnEstate_ShowsItsTours_LaunchingOnePlaysIt_AndToLobbyGoesBack()
        {
            using var host = TestHost.Start();
            host.SignIn();
            host.Shows("\"Riverside flat\"");
            host.Do("click EstateBadgeView Click");
            host.Shows("\"Riverside flat: living room\"");
            host.Shows("\"Riverside flat: terrace\"");
            host.Shows("Back \"Back\"");

            var statuses = new List<string>();
            var screens = new List<string>();
            host.Resolve<GetLaunchedTour>().Observe().Subscribe(status =>
            {
                statuses.Add(status.GetType().Name);
                if (status is TourLaunchStatus.GettingMeta)
                    screens.Add(host.Screen());
            });
            // Clears whatever the subscription delivered on subscribing, so only this launch's
            // statuses are recorded.
            statuses.Clear();
            host.Do("click TourBadgeView ClickLaunch");
            host.Shows("TourPlayerNavigator");
            // The first recorded screen, taken on GettingMeta, proves the loading view is up while
            // the meta is fetched.
            Assert.Contains("LoadingLaunchNavigator", screens[0]);
            host.Shows("Title \"Riverside flat: living room\"");
            host.Shows("ToLobby \"To lobby\"");
            host.Shows("ButtonsBarView");
            Assert.DoesNotContain("LobbyNavigator", host.Screen());
            Assert.DoesNotContain("FolderView", host.Screen());
            Assert.Equal(new[] { "GettingMeta", "Launching", "Playing" }, statuses);

            host.Do("click TourPlayerNavigator ToLobby");
            // Going back passes through the loading screen, and the statuses end with Stopping,
            // then NothingIsHappening.
            host.Shows("LoadingNavigator");
            host.Shows("LobbyNavigator");
            Assert.Equal(new[] { "GettingMeta", "Launching", "Playing", "Stopping", "NothingIsHappening" }, statuses);
        }

        [Fact]
        public void ATypedId_LaunchesThatTour_AndATextWithoutOne_ShowsTheProblem()
        {
            using var host = TestHost.Start();
            host.SignIn();
            host.Shows("\"Riverside flat\"");
            // Text with no tour id in it is refused with a message that quotes the input.
            host.Do("click ButtonsBarView ClickLaunchById", "type Input the terrace", "click LaunchByIdDesktopView ClickLaunch");
            host.Shows("\"No tour id in \"the terrace\".\"");

            // A tour link carries the id, here 102, which launches the terrace tour and closes the
            // dialog.
            host.Do("type Input https://tours-ru.example/tour/102", "click LaunchByIdDesktopView ClickLaunch");
            host.Shows("LaunchByIdDesktopView", false);
            host.Shows("TourPlayerNavigator");
            host.Shows("Title \"Riverside flat: terrace\"");
        }

        [Fact]
        public void TheSettings_ShowWhoIsSignedIn_AndChangeTheLanguage()
        {
            using var host = TestHost.Start();
            host.SignIn();
            host.Shows("\"Riverside flat\"");
            host.Do("click ButtonsBarView ClickSettings");
            host.Shows("\"Signed in as Anna\"");
            host.Shows("\"Language: English\"");

            host.Do("click SettingsView ClickLanguage");
            host.Shows("\"Язык: Русский\"");
            // The language change is saved in the config, not only shown.
            Assert.Equal("ru", Cfg.Lang.Value<string>());

            host.Do("click LogoutView ClickLogout");
            host.Shows("SettingsConnectedView", false);
            host.Shows("AuthDesktopView");
            // After logout the auth view shows again and the labels stay Russian.
            host.Shows("\"Портфолио\"");
        }

        [Fact]
        public void SwitchingTheRegion_SavesIt_AndTheDomainsFollow()
        {
            using var host = TestHost.Start();
            host.Shows("\"Region: RU\"");
            host.Do("click JurisdictionSetRuView ClickCom");
            host.Shows("\"Region: COM\"");
            // The region picks the API domain, and the portfolio still loads from the COM domain,
            // which the host maps to the same server.
            Assert.Equal("https://tours-com.example/api/", Cfg.ApiDomain.Value<string>());
            host.Shows("\"Showroom\"");

            // Restart keeps the saved region, since the config survives it.
            host.Restart();
            host.Shows("\"Region: COM\"");
        }

        [Fact]
        public void TheUpdate_IsShown_AndSkippingHidesIt()
        {
            using var host = TestHost.Start();
            // The update check runs at start and shows the server's update with a skip button.
            host.Shows("\"Version 2.1 is out: faster downloads.\"");
            host.Shows("SkipButton \"Skip\"");
            host.Do("click UpdateView ClickSkip");
            host.Shows("An update is available", false);
        }

        [Fact]
        public void AToast_IsShownForItsDuration()
        {
            using var host = TestHost.Start();
            host.Resolve<ToastUseCase>().InfoToast("Tour saved");
            host.Shows("\"Tour saved\"");
            // Runs the engine loop one second past Toast.Long, so the toast has had its full time.
            host.Do($"wait {Toast.Long + 1}");
            host.Shows("\"Tour saved\"", false);
        }

        [Fact]
        public void ADownloadedTour_IsListedInTheDownloadManager_AndDeletingRemovesIt()
        {
            using var host = TestHost.Start();
            host.SignIn();
            host.Shows("\"Riverside flat\"");
            host.Do("click EstateBadgeView Click");
            host.Shows("\"Riverside flat: living room\"");
            host.Do("click TourBadgeView ClickDownload");
            // The tour's badge reads Offline once the download is done.
            host.Shows("\"Offline\"");

            host.Do("click ButtonsBarView ClickSettings");
            host.Shows("\"Tours offline: 1\"");
            host.Do("click OpenDownloadManagerView ClickOpen");
            host.Shows("DownloadManagerView");
            var page = host.Find<UiKit.DownloadManager.DownloadManagerView>().GetComponentInChildren<UnityEngine.UI.GridLayoutGroup>();
            // The page grid settles to three columns at a width of 1200 only once layout has run,
            // so the check waits for it.
            Assert.True(host.Until(() => page.constraintCount == 3 && ((UnityEngine.RectTransform)page.transform).sizeDelta.x == 1200));
            host.Do("click DownloadManagerView ClickBack");
            host.Shows("SettingsConnectedView");
            // After Back the manager is reopened, the one tour is deleted and the empty message
            // shows.
            host.Do("click OpenDownloadManagerView ClickOpen");
            host.Do("click TourBadgeView ClickDelete");
            host.Shows("\"No tours downloaded.\"");
        }
    }
}
