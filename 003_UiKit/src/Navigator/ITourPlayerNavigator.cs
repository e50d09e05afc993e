/*
 * Navigation from the tour player to the lobby or the minimap.
 */
namespace UiKit.Navigator
{
    public interface ITourPlayerNavigator
    {
        void ToLobby();
        void ShowMinimap();
    }
}
