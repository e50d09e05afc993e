/*
 * Builds and drives the lobby UI. Show points the tour-estate canvas at the current camera, keeps
 * that camera matched to the display mode, and asks UIController to open each lobby panel on its
 * own canvas. Window requests pass through ShowWindow and HideWindowOrPanel, which swap several
 * shared view types for desktop or settings views before delegating. Both LaunchTour overloads
 * start a tour with the token from CancelLaunchTour, differing only in how the face resolution is
 * chosen.
 */
using Core.TourBuilder;
using Domain.UseCases.CoreCases;
using UiKit.Auth;
using UiKit.Base;
using UiKit.Block;
using UiKit.Fade;
using UiKit.Jurisdiction;
using UiKit.LaunchById;
using UiKit.Logout;
using UiKit.Navigator;
using UiKit.SettingsConnected;
using UiKit.OpenDownloadManager;
using UiKit.Folder;
using UiKit.VR;
using UniRx;
using UnityEngine;
using Zenject;
using App.Ui.ButtonsBar;
using UiKit.TabEstates;
using UiKit.Utils;
using UiKit.ViewController;
using UiKit.AnimationView;
using UiKit.Loading;

namespace App.Ui.Navigator
{
    public class LobbyNavigator : BaseView, ILobbyNavigator
    {
        [Inject] private UIController uiController;
        [Inject] private LaunchTour launchTour;
        [Inject] private CameraMarker cameraMarker;
        [Inject] private IDisplayModeRepository displayModeRepository;
        [Inject] private CancelLaunchTour cancelLaunchTour;
        [SerializeField] private Transform panelCanvas;
        [SerializeField] private Transform windowCanvas;
        [SerializeField] private Transform tourEstateCanvas;
        [SerializeField] private Transform blockCanvas;
        [SerializeField] private Transform jurisdictionCanvas;
        [SerializeField] private Transform reticleCanvas;

        public override void Hide()
        {
        }

        public override void ClickClose()
        {
        }

        public override void Show()
        {
            // The camera is set directly before subscribing, so the canvas has a camera even
            // before any display mode is emitted.
            tourEstateCanvas.gameObject.GetComponent<Canvas>().worldCamera = cameraMarker.Camera;
            // AddTo(this) ties the subscription to this component, so it ends when the navigator's
            // GameObject is destroyed.
            displayModeRepository.DisplayModeAsObservable().Subscribe(ChangeMode).AddTo(this);
            uiController.ShowPanel<TabEstatesView>(this.transform);
            uiController.ShowPanel<FadeView>(this.transform);
            uiController.ShowPanel<BlockView>(blockCanvas);
            uiController.ShowPanel<Update.UpdateView>(windowCanvas);
            uiController.ShowPanel<Toast.ToastConnectedView>(this.transform);
            uiController.ShowPanel<ButtonsBarView>(panelCanvas);
            uiController.ShowPanel<UiKit.Folder.FolderView>(tourEstateCanvas);
            uiController.ShowPanel<UiKit.Jurisdiction.JurisdictionSetRuView>(jurisdictionCanvas);
        }

        public void LaunchTour(int tourId)
        {
            // Used when only the id is known; the face resolution always comes from configuration
            // rather than from any stored tour.
            launchTour.Execute(tourId, Domain.Entities.Configuration.Value<int>(Domain.Entities.Cfg.TargetCubemapFaceResolution), cancelLaunchTour.Token, null);
        }
        public void LaunchTour(Domain.Entities.TourBadge tour)
        {
            int resolution = 0;
            // Offline and Deprecated tours launch at the TexturesResolution recorded on their
            // status, and every other status uses the configured target resolution. For example,
            // an Offline tour recorded at 1024 launches at 1024 whatever the configuration says.
            switch (tour.PersistenceStatus)
            {
                case Domain.Entities.TourPersistenceStatus.Offline x: resolution = x.TexturesResolution; break;
                case Domain.Entities.TourPersistenceStatus.Deprecated x: resolution = x.TexturesResolution; break;
                default: resolution = Domain.Entities.Configuration.Value<int>(Domain.Entities.Cfg.TargetCubemapFaceResolution); break;
            }
            launchTour.Execute(tour.Id, resolution, cancelLaunchTour.Token, null);
        }
        public void ShowWindow<T>() where T : BaseView
        {
            // AuthView and LaunchByIdView become their desktop variants, and
            // OpenDownloadManagerView and LogoutView both open SettingsConnectedView. The
            // recursive call lands in the final branch because the mapped types differ from the
            // checked ones. The typeof comparison is exact, so a subclass of a checked type is not
            // remapped.
            if (typeof(T) == typeof(AuthView))
            {
                ShowWindow<Auth.AuthDesktopView>();
            }
            else if (typeof(T) == typeof(OpenDownloadManagerView))
            {
                ShowWindow<SettingsConnectedView>();
            }
            else if (typeof(T) == typeof(LogoutView))
            {
                ShowWindow<SettingsConnectedView>();
            }
            else if (typeof(T) == typeof(LaunchByIdView))
            {
                ShowWindow<LaunchById.LaunchByIdDesktopView>();
            }
            else
                uiController.ShowWindow<T>(windowCanvas);
        }
        public void HideWindowOrPanel<T>() where T : BaseView
        {
            // This must mirror the mapping in ShowWindow, or a window opened under a mapped type
            // could not be closed by the type that was requested.
            if (typeof(T) == typeof(AuthView))
            {
                HideWindowOrPanel<Auth.AuthDesktopView>();
            }
            else if (typeof(T) == typeof(OpenDownloadManagerView))
            {
                HideWindowOrPanel<SettingsConnectedView>();
            }
            else if (typeof(T) == typeof(LogoutView))
            {
                HideWindowOrPanel<SettingsConnectedView>();
            }
            else if (typeof(T) == typeof(LaunchByIdView))
            {
                HideWindowOrPanel<LaunchById.LaunchByIdDesktopView>();
            }
            else
                uiController.HideWindowOrPanel<T>();
        }
        public void SwitchWindowsSettingsToDownloadManager()
        {
            uiController.SwitchWindows<SettingsConnectedView, UiKit.DownloadManager.DownloadManagerView>(windowCanvas);
        }

        public void SwitchWindowsDownloadManagerToSettings()
        {
            uiController.SwitchWindows<UiKit.DownloadManager.DownloadManagerView, SettingsConnectedView>(windowCanvas);

        }
        public void SwitchWindowsSettingsToAuth()
        {
            uiController.SwitchWindows<SettingsConnectedView, Auth.AuthDesktopView>(windowCanvas);
        }

        public void ApplicationQuit()
        {
            Application.Quit();
        }

        private void ChangeMode(DisplayMode displayMode)
        {
            // VrMode selects the VR camera; any other mode uses the regular camera.
            tourEstateCanvas.gameObject.GetComponent<Canvas>().worldCamera = displayMode == DisplayMode.VrMode ? cameraMarker.VRCamera : cameraMarker.Camera;
        }

        public void SwitchWindows<Show>() where Show : BaseView
        {
            uiController.SwitchWindows<Show>(windowCanvas);
        }
    }
}
