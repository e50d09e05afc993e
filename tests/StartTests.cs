using UnityEngine;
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

            host.Run("quit");
            Assert.True(EngineLoop.QuitRequested);
        }
    }
}
