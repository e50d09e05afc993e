using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStart_ShowsTheLobbyInFullscreen_AndQuitEndsIt()
        {
            using var host = TestHost.Start();
            Assert.True(host.Until(() => host.Screen().Contains("UpdateView")));

            var screen = host.Screen();
            Assert.Contains("fullscreen", screen);
            foreach (var view in new[] { "LobbyNavigator", "TabEstatesView", "BlockView", "ToastConnectedView", "ButtonsBarView", "FolderView", "JurisdictionSetRuView" })
                Assert.Contains(view, screen);

            // The landscape layout: pages of three columns, canvases matched to the width.
            Assert.True(host.Until(() => Object.FindObjectsOfType<GridLayoutGroup>().Length > 0));
            var grids = Object.FindObjectsOfType<GridLayoutGroup>();
            Assert.All(grids, grid => Assert.Equal((3, 1200f), (grid.constraintCount, ((RectTransform)grid.transform).sizeDelta.x)));
            Assert.Equal(6, Object.FindObjectsOfType<CanvasScaler>().Count(scaler => scaler.matchWidthOrHeight == 0));

            // A click at the top right opens the debug log, with what was logged before; a second closes it.
            host.Do("mouse 1900 1060", "action LeftButton started");
            host.Shows("Localization :: ");
            host.Do("action LeftButton started");
            host.Shows("GUI ", false);

            host.Run("quit");
            Assert.True(EngineLoop.QuitRequested);
        }
    }
}
