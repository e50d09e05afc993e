/*
 * Lobby navigation contract that shows or hides windows by BaseView type and switches between the
 * settings, download manager and auth windows. It also launches a tour by id or by TourBadge and
 * quits the application.
 */
using Domain.Entities;
using UiKit.Base;

namespace UiKit.Navigator
{
    public interface ILobbyNavigator
    {
        void ShowWindow<T>() where T : BaseView;
        void HideWindowOrPanel<T>() where T : BaseView;

        void SwitchWindowsSettingsToDownloadManager();
        void SwitchWindowsDownloadManagerToSettings();
        void SwitchWindowsSettingsToAuth();

        void LaunchTour(int tourId);

        void LaunchTour(TourBadge tour);

        void ApplicationQuit();
        void SwitchWindows<Show>() where Show : BaseView;
    }
}
