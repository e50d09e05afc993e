using UiKit.Connected;
using UiKit.Navigator;
using Zenject;

namespace UiKit.SettingsConnected
{
    /// <summary>
    /// The settings window: the settings, who is signed in, and the way to the download manager.
    /// </summary>
    public class SettingsConnectedView : ConnectedView
    {
        [Inject] private ILobbyNavigator lobbyNavigator;

        public override void ClickClose()
        {
            lobbyNavigator.HideWindowOrPanel<SettingsConnectedView>();
        }
    }
}
