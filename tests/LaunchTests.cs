/*
 * Checks the launch flow by recording every TourLaunchStatus that GetLaunchedTour pushes while
 * LaunchTour runs, then comparing the list with the expected sequence. Some cases click through
 * the screens; others seed a meta in ITourMetaRepository or start without a server to reach each
 * failure.
 */
using System.Collections.Generic;
using Domain.Contracts;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UniRx;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Launching a tour, playing it and going back to the lobby, and the launch's error paths.
    /// </summary>
    public class LaunchTests
    {
        private static void SignIn(TestHost host)
        {
            host.Shows("SignIn \"Sign in\"");
            host.SignIn();
            host.Shows("\"Riverside flat\"");
        }

        /// <summary>
        /// Launches the tour and records the statuses, and the screen when the meta is asked for.
        /// </summary>
        private static List<string> Launch(TestHost host, int tourId, List<string> screens = null)
        {
            var statuses = new List<string>();
            // The subscription is never disposed, so it keeps recording for the rest of the host's
            // life.
            host.Resolve<GetLaunchedTour>().Observe().Subscribe(status =>
            {
                // A MetaNotFound carries its reason, giving entries such as
                // MetaNotFound:BadInternet.
                statuses.Add(status.GetType().Name + (status is TourLaunchStatus.MetaNotFound m ? ":" + m.errorMessage : ""));
                if (status is TourLaunchStatus.GettingMeta)
                    screens?.Add(host.Screen());
            });
            // Clears whatever the subscription delivered on subscribing, so the list starts with
            // this launch's own statuses.
            statuses.Clear();
            host.Resolve<LaunchTour>().Execute(tourId, Cfg.TargetCubemapFaceResolution.Value<int>(), host.Resolve<CancelLaunchTour>().Token, null);
            return statuses;
        }

        /// <summary>
        /// Builds a one-point meta; doubled braces give literal JSON braces and leave {resolution}
        /// in the panorama path, e.g. 902/{resolution}/pano_1.jpg for tourFolder 902.
        /// </summary>
        private static TourMeta Meta(int tourId, string title, string tourFolder = "102") => new TourMeta(
            $"{{ \"id\": {tourId}, \"title\": \"{title}\", \"filesRoot\": \"https://tours-ru.example/api/files/\", \"resolutions\": [1024], " +
            $"\"startPoint\": 1, \"points\": [ {{ \"id\": 1, \"position\": [0, 0, 0], \"panorama\": \"{tourFolder}/{{resolution}}/pano_1.jpg\" }} ] }}");

        [Fact]
        public void ACancelledLaunch_ReturnsToTheLobby()
        {
            using var host = TestHost.Start();
            SignIn(host);
            var statuses = Launch(host, 101);
            // Closing while the meta is being fetched cancels the launch, so Launching never
            // appears.
            Assert.Equal("", host.Run("click LoadingLaunchNavigator ClickClose"));
            Assert.True(host.Until(() => statuses.Contains("NothingIsHappening")));
            Assert.Equal(new[] { "GettingMeta", "CancelLaunch", "NothingIsHappening" }, statuses);
            host.Shows("LobbyNavigator");
        }

        [Fact]
        public void AnIdTheServerDoesNotKnow_ShowsTheCantLaunchToast()
        {
            using var host = TestHost.Start();
            // With no sign-in and an id the server lacks, the meta fetch fails with GetMetaError
            // and a toast names the problem.
            var statuses = Launch(host, 999);
            host.Shows($"Text \"{Localization.Localized(R.CantLaunchTour)}\"");
            host.Shows("LobbyNavigator");
            Assert.Equal(new[] { "GettingMeta", "MetaNotFound:GetMetaError", "NothingIsHappening" }, statuses);
        }

        [Fact]
        public void TheLaunchRules()
        {
            using (var host = TestHost.Start())
            {
                // A meta that can't be read.
                host.Resolve<ITourMetaRepository>().SetMetaForTour(901, new TourMeta("{ not a meta"));
                // The seeded meta is found but cannot be read, so Launching is never reached.
                var statuses = Launch(host, 901);
                Assert.True(host.Until(() => statuses.Contains("NothingIsHappening")));
                Assert.Equal(new[] { "GettingMeta", "UnableToReadMeta", "NothingIsHappening" }, statuses);

                // A tour whose panorama the server doesn't have fails to launch.
                host.Resolve<ITourMetaRepository>().SetMetaForTour(902, Meta(902, "No files", "902"));
                statuses = Launch(host, 902);
                Assert.True(host.Until(() => statuses.Contains("NothingIsHappening")));
                Assert.Equal(new[] { "GettingMeta", "Launching", "FailedToLaunchTour", "NothingIsHappening" }, statuses);
                host.Frames(1);
                // One more frame lets the scene settle; no spectator may be left from the failed
                // launch.
                Assert.Null(host.Find<Core.Spectator>());
            }

            // No server: bad internet.
            using (var host = TestHost.Start(withServer: false))
            {
                // Starting without a server stops the shared one; the next Start brings it back.
                var statuses = Launch(host, 101);
                Assert.True(host.Until(() => statuses.Contains("NothingIsHappening")));
                Assert.Equal(new[] { "GettingMeta", "MetaNotFound:BadInternet", "NothingIsHappening" }, statuses);
            }
        }
    }
}
