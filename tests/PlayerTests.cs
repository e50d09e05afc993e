/*
 * Tests the tour player while it plays. Each test starts with Play, which signs in, fills the
 * status and cam box fields from subscriptions, launches the tour and waits for Playing. Tests
 * then drive input through host.Do commands (pointer positions, input actions and clicks on named
 * views). They check what is on screen with host.Shows and check state through the tour object.
 * Pointer turns a world position into a pointer command through the scene camera, so taps land on
 * known spots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core;
using Domain.Entities;
using Domain.UseCases.AuthCases;
using Domain.UseCases.CoreCases;
using UiKit.CamBox;
using UiKit.Loading;
using UiKit.Overlay;
using UiKit.Toast;
using UiKit.Utils;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The tour player driven through the example's commands while tour 101 plays: moving,
    /// turning, overlays with their tooltips and actions, the minimap, the finish options, the exit.
    /// </summary>
    public class PlayerTests
    {
        /// <summary>
        /// Latest launch status, written by Play's subscription and read by tests after their
        /// waits.
        /// </summary>
        private TourLaunchStatus status;
        /// <summary>
        /// Each cam box state in the order it arrived, written as "From&gt;To" for transitions and
        /// as null for any other kind.
        /// </summary>
        private readonly List<string> camBox = new List<string>();

        /// <summary>
        /// Signs in and plays tour 101 (point 1 looks along +z at the stairs overlay; point 2 is 3 m
        /// along x; point 3 is upstairs).
        /// </summary>
        private ITourObject Play(TestHost host, int tourId = 101)
        {
            host.Resolve<Login>().Execute("anna@example.com", "anna-pass", false);
            Assert.True(host.Until(() => host.Resolve<GetCredentials>().Get().TryGetRight(out _)));
            host.Resolve<GetLaunchedTour>().Observe().Subscribe(s => status = s);
            host.Resolve<CamBoxInteractor>().ObserveState.Subscribe(s => camBox.Add(s is CamBoxState.TransactionState t ? $"{t.From}>{t.To}" : null));
            // The face resolution comes from the config, and the cancel token from the
            // CancelLaunchTour use case.
            host.Resolve<LaunchTour>().Execute(tourId, Cfg.TargetCubemapFaceResolution.Value<int>(), host.Resolve<CancelLaunchTour>().Token, null);
            Assert.True(host.Until(() => status is TourLaunchStatus.Playing));
            // The overlay view must be on screen before the tour object is returned, so tests can
            // target overlays at once.
            host.Shows("OverlayView");
            return ((TourLaunchStatus.Playing)status).TourObject;
        }

        private static string Pointer(TestHost host, Vector3 world)
        {
            var screen = host.Resolve<CameraMarker>().Camera.WorldToScreenPoint(world);
            // Invariant formatting keeps a dot as the decimal separator in any culture, so the
            // command parses the same way everywhere.
            return FormattableString.Invariant($"mouse {screen.x} {screen.y}");
        }

        private static void Tap(TestHost host, string pointer)
        {
            // Click started, three frames, then performed: a press followed by a release that
            // counts as one tap.
            host.Do(pointer, "action Click started");
            host.Frames(3);
            host.Do("action Click performed");
        }

        private static bool At(TestHost host, ITourObject tour, int point) => host.Until(() => tour.CurrentTourPoint.Id == point);

        private static void ClickOverlay(TestHost host, string id)
        {
            // Overlay objects are named "Overlay " plus the id. The code waits until one exists
            // and then clicks the first match directly, without pointer input.
            Assert.True(host.Until(() => UnityEngine.Object.FindObjectsOfType<OverlayElement>().Any(e => e.name == "Overlay " + id)));
            UnityEngine.Object.FindObjectsOfType<OverlayElement>().First(e => e.name == "Overlay " + id).Click();
        }

        [Fact]
        public void ATapOnTheFloor_MovesToTheNearestPoint_ShowingTheLoadingMeanwhile()
        {
            using var host = TestHost.Start();
            var tour = Play(host);
            var loading = false;
            host.Resolve<LoadingPresenter>().State.Subscribe(state => loading |= state.Show);
            // The camera box clears after the launch without a move.
            Assert.True(host.Until(() => camBox.Last() == "Black>Clear"));
            // The transition before Black>Clear must be Cubemap>Black.
            Assert.Equal("Cubemap>Black", camBox[^2]);
            // This floor spot is nearest to point 2, which lies 3 m along x.
            Tap(host, Pointer(host, new Vector3(2, 0, 2.5f)));
            Assert.True(At(host, tour, 2));
            // Point 2's panorama was not at hand, so the loading indicator showed while it loaded,
            // and the next pointer update ends the reticle's waiting look.
            Assert.True(loading);
            host.Shows("\"Loading...\"", false);
            // The pointer is moved to the same spot again, with no click.
            host.Do(Pointer(host, new Vector3(2, 0, 2.5f)));
            host.Shows("Regular \"o\"");
        }

        [Fact]
        public void ADrag_TurnsTheSpectator()
        {
            using var host = TestHost.Start();
            var tour = Play(host);
            var heading = tour.RealSpectator.Rotation.eulerAngles.y;
            host.Do("mouse 100 1000", "action LeftButton started");
            host.Frames(3);
            host.Do("mouse 400 1000");
            host.Frames(3);
            host.Do("action LeftButton canceled");
            // Rounded to one decimal place, the heading must differ after a 300-pixel horizontal
            // drag with the button held.
            Assert.NotEqual(heading, tour.RealSpectator.Rotation.eulerAngles.y, 1);

            // In the dollhouse the left button rotates it and the right button pans it.
            var dollhouse = tour.GetModule<Core.TourModules.DollhouseModule.DollhouseModule>();
            host.Do("click ButtonsBarView ClickDollhouse");
            Assert.True(host.Until(() => dollhouse.IsInDollhouse));
            // Drags once with each button: the left one should change the rotation and the right
            // one the pan offset.
            foreach (var button in new[] { "LeftButton", "RightButton" })
            {
                host.Do("mouse 100 1000", $"action {button} started");
                host.Frames(3);
                host.Do("mouse 400 1000");
                host.Frames(3);
                host.Do($"action {button} canceled");
            }
            Assert.NotEqual(0, dollhouse.Rotation.x);
            Assert.NotEqual(0, dollhouse.PanOffset.x);
        }

        [Fact]
        public void ThePointerOnAnOverlay_ShowsItsTooltipAndTheReticle()
        {
            using var host = TestHost.Start();
            Play(host);
            // A point straight ahead at height 1, where the stairs overlay is.
            host.Do(Pointer(host, new Vector3(0, 1, 2)));
            host.Shows("\"Upstairs\"");
            host.Shows("Regular \"o\"");
            host.Shows("\"Overlay stairs\"");

            // Moving the pointer to the far right, away from the overlay, hides both the tooltip
            // and the reticle.
            host.Do("mouse 1900 540");
            host.Shows("\"Upstairs\"", false);
            host.Shows("Regular \"o\"", false);
        }

        [Fact]
        public void ClickingOverlays_GoesToAPoint_AndOpensALink()
        {
            using var host = TestHost.Start();
            var tour = Play(host);
            var output = new StringWriter();
            var console = Console.Out;
            // Console output is captured to catch the OpenURL line, and the finally block restores
            // the original writer.
            Console.SetOut(output);
            try
            {
                ClickOverlay(host, "site");
                host.Frames(2);
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Contains("OpenURL: https://builder.example/", output.ToString());

            // A tap on the stairs overlay moves the player upstairs to point 3.
            Tap(host, Pointer(host, new Vector3(0, 1, 2)));
            Assert.True(At(host, tour, 3));
        }

        [Fact]
        public void ClickingOverlays_PlaysAVideo_AndLaunchesAnotherTour()
        {
            using var host = TestHost.Start();
            var tour = Play(host);
            // Pushing point 2 onto TargetPoint moves the player there directly, without any input.
            tour.TargetPoint.OnNext(new TimePoint(2, null, 0.1f));
            Assert.True(At(host, tour, 2));

            ClickOverlay(host, "tv");
            host.Shows("Playing \"Video\"");
            Assert.EndsWith("101/clip.mp4", host.Find<UnityEngine.Video.VideoPlayer>().url);
            host.Do("click ActionAudioSlider SetValue 0.5");
            // One frame lets the slider's value reach the audio source's volume.
            host.Frames(1);
            Assert.Equal(0.5f, host.Find<UiKit.Action.Video.ActionAudioSlider>().GetComponent<AudioSource>().volume);
            host.Do("click ActionVideoConnectedView ClickClose");
            host.Shows("Playing \"Video\"", false);

            ClickOverlay(host, "garden");
            // The launch must switch to tour 102's meta, with a longer wait passed to Until.
            Assert.True(host.Until(() => status is TourLaunchStatus.Playing p && p.Meta.Id == 102, 20));
            host.Shows("Title \"Riverside flat: terrace\"");
        }

        [Fact]
        public void TheMinimap_ChangesFloor_AndAClickOnItsPlanMoves()
        {
            using var host = TestHost.Start();
            var tour = Play(host);
            host.Shows("FloorTitle \"Ground floor\"");
            host.Do("click MinimapView NextFloor");
            host.Shows("FloorTitle \"First floor\"");

            var plan = (RectTransform)host.Find<UiKit.MinimapMarker.Input.MinimapInput>().transform;
            var onPlan = (Vector2)plan.position + new Vector2(plan.rect.x + plan.rect.width / 2, plan.rect.y + plan.rect.height / 2);
            host.Do(FormattableString.Invariant($"mouse {onPlan.x} {onPlan.y}"), "click MinimapInput ClickMap");
            Assert.True(At(host, tour, 3));
            host.Shows("FloorTitle \"First floor\"");
        }

        [Fact]
        public void AFinishOptionIsChosen_AndItsInvoiceSent()
        {
            using var host = TestHost.Start();
            Play(host);
            var server = ToursServer.Server.Current;
            // The invoice list is cleared so the count starts from zero.
            server.Invoices.Clear();
            host.Shows("\"Oak parquet\"");
            host.Do("click ShadowOption Click");
            host.Shows("Choices \"floor: Oak\"");
            host.Do("type Email anna@example.com", "click ShadowView SendInvoice");
            Assert.True(host.Until(() => server.Invoices.Count == 1));
            Assert.Equal("anna@example.com", (string)server.Invoices[0]["email"]);
            Assert.Equal("Oak", (string)server.Invoices[0]["choices"]["floor"]);
            Assert.Equal(101, (int)server.Invoices[0]["tourId"]);
            // Two invoices in a row: two stacked toasts in the player, each gone after its duration.
            var sent = $"\"{Localization.Localized(R.ShadowInvoiceSent)}\"";
            host.Do("click ShadowView SendInvoice");
            // Splitting the screen text on the message gives three parts only when it appears
            // exactly twice.
            Assert.True(host.Until(() => host.Screen().Split(sent).Length == 3));
            // Waiting longer than Toast.Long removes both toasts.
            host.Do($"wait {Toast.Long + 1}");
            host.Shows(sent, false);

            // With the server down the send fails, so the failure toast must show; the server is
            // started again right after.
            TestHost.StopServer();
            host.Do("click ShadowView SendInvoice");
            host.Shows($"\"{Localization.Localized(R.ShadowInvoiceFailed)}\"");
            TestHost.StartServer();
            host.Do("click TourPlayerNavigator ToLobby");
            host.Shows("LobbyNavigator");
            // After going back to the lobby and waiting ten frames, no sent toast is left on
            // screen.
            host.Frames(10);
            host.Shows(sent, false);
        }

        [Fact]
        public void TheExitButton_ReturnsToTheLobby_OnlyWhenReleasedAfterAPress()
        {
            using var host = TestHost.Start();
            Play(host);
            // The exit input's handler, destroyed as on a scene unload, no longer leaves the tour,
            // neither the one playing nor the next.
            UnityEngine.Object.Destroy(host.Find<UiKit.TourInput.TourInputExitTour>());
            host.Frames(2);
            host.Do("action Exit started", "action Exit canceled");
            host.Frames(10);
            Assert.IsType<TourLaunchStatus.Playing>(status);
            host.Shows("ExitTourView");
            // Releasing without a press first does not leave the tour.
            host.Do("click ExitTourView ExitButtonUp");
            host.Frames(10);
            Assert.IsType<TourLaunchStatus.Playing>(status);

            // A press shows the release prompt, and the release that follows goes back to the
            // lobby and ends the launch.
            host.Do("click ExitTourView ExitButtonDown");
            host.Shows("\"Release to exit\"");
            host.Do("click ExitTourView ExitButtonUp");
            host.Shows("LobbyNavigator");
            Assert.IsType<TourLaunchStatus.NothingIsHappening>(status);

            // After a new launch the Exit action still does nothing, because its handler is still
            // destroyed.
            host.Resolve<LaunchTour>().Execute(101, Cfg.TargetCubemapFaceResolution.Value<int>(), host.Resolve<CancelLaunchTour>().Token, null);
            Assert.True(host.Until(() => status is TourLaunchStatus.Playing));
            host.Do("action Exit started", "action Exit canceled");
            host.Frames(10);
            Assert.IsType<TourLaunchStatus.Playing>(status);
        }
    }
}
