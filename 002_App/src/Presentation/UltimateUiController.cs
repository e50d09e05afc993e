/*
 * Chooses which UI screen is shown from the tour launch status stream and starts queued tour
 * launches. Start goes straight to the lobby, subscribes HandleTourStatus to the launch status,
 * and stores each launch request from the action interactor. A stored request is acted on only
 * when the status reaches NothingIsHappening, which launches it at the configured cubemap face
 * resolution; without a request the UI returns to the lobby through a loading screen. It also
 * switches the window between fullscreen and windowed, starting fullscreen in Awake.
 */
using System;
using App.Ui.ButtonsBar;
using App.Ui.Navigator;
using Core;
using Core.Utils.TourMetaDataDeserializing;
using Cysharp.Threading.Tasks;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Action;
using UiKit.Loading;
using UiKit.Toast;
using UiKit.ViewController;
using UniRx;
using UnityEngine;
using Zenject;

namespace App.Presentation
{
    public class UltimateUiController : MonoBehaviour
    {
        [Inject] private GetLaunchedTour getLaunchedTour;
        [Inject] private UIController uiController;
        [Inject] private ToastPresenter toastPresenter;
        [Inject] private ButtonsBarPresenter buttonsBarPresenter;
        [Inject] private IActionTourInteractor actionTourInteractor;
        [Inject] private LaunchTour launchTour;
        [Inject] private CancelLaunchTour cancelLaunchTour;

        /// <summary>
        /// Holds at most one pending launch. A newer request overwrites an older one until
        /// NothingIsHappening consumes it.
        /// </summary>
        private LaunchIntent launchTourIntent;
        
        private void Awake()
        {
            SetScreenMode(ScreenMode.Fullscreen);
        }
        
        private void Start()
        {
            ToLobbyImmediately();
            
            getLaunchedTour.Observe()
                .Subscribe(HandleTourStatus);
            
            actionTourInteractor.LaunchTourAsObservable()
                .Subscribe(launch =>
                {
                    launchTourIntent = launch;
                });
        }

        private void ToLobbyImmediately()
        {
            buttonsBarPresenter.Dispatch(new ButtonsBarIntent.ToLobby());
            uiController.SwitchToScreen<LobbyNavigator>();
        }

        /// <summary>
        /// Does nothing if the lobby is already shown; otherwise it shows the loading screen for 3
        /// seconds and then the lobby. The lobby check runs only once, before the wait.
        /// </summary>
        private async void ToLobby()
        {
            if (uiController.IsScreen<LobbyNavigator>())
                return;

            uiController.SwitchToScreen<LoadingNavigator>();
            await UniTask.Delay(3000);
            ToLobbyImmediately();
        }
        
        private void ToPlayer(TourMetaData meta, ITourObject tourObject)
        {
            uiController.SwitchToScreen<TourPlayerNavigator>();

            // The buttons bar receives whether audio and a dollhouse are available, along with the
            // tour title.
            buttonsBarPresenter.Dispatch(new ButtonsBarIntent.ToToursPlayer(tourObject, meta.Audio != null, meta.HasDollhouse, meta.Title));
            
            uiController.SwitchToScreen<TourPlayerNavigator>();
        }

        private void ShowErrorToast(string error)
        {
            var toast = Toast.ErrorToast(error, Toast.Short);
            toastPresenter.Dispatch(new ToastIntent.ShowToast(toast));
        }

        public void HandleTourStatus(TourLaunchStatus status)
        {
            switch (status)
            {
                case TourLaunchStatus.GettingMeta _:
                    uiController.SwitchToScreen<LoadingLaunchNavigator>();
                    break;
                // Launching leaves the current screen unchanged.
                case TourLaunchStatus.Launching _:
                    break;
                // The failure cases below show a toast and log the cause but do not change the
                // screen.
                case TourLaunchStatus.FailedToLaunchTour failedToLaunchTour:
                    ShowErrorToast($"FailedToLaunchTour : {failedToLaunchTour.Cause.Message}");
                    Debug.LogError(failedToLaunchTour.Cause);
                    break;
                case TourLaunchStatus.MetaNotFound metaNotFound:
                    // A tour that cannot run on mobile gets its own message; every other
                    // missing-meta case gets the generic launch error.
                    if (metaNotFound.errorMessage == TourLaunchStatus.MetaNotFound.ErrorMessage.TourOnMobile)
                        ShowErrorToast(Domain.Entities.Localization.Localized(R.TourOnMobile));
                    else
                        ShowErrorToast(Domain.Entities.Localization.Localized(R.CantLaunchTour));
                    Debug.Log($"MetaNotFound {metaNotFound.TourId}");
                    break;
                case TourLaunchStatus.UnableToReadMeta unableToReadMeta: 
                    ShowErrorToast(Domain.Entities.Localization.Localized(R.CantLaunchTour));
                    Debug.LogError($"UnableToReadMeta : {unableToReadMeta.Cause}");
                    break;
                case TourLaunchStatus.Playing playing: 
                    ToPlayer(playing.Meta, playing.TourObject);
                    break;
                case TourLaunchStatus.Stopping _:
                    uiController.SwitchToScreen<LoadingNavigator>();
                    break;
                case TourLaunchStatus.NothingIsHappening _:
                {
                    // The intent is cleared before Execute, so a status emitted during the launch
                    // cannot start the same intent again.
                    if (launchTourIntent != null)
                    {
                        var id = launchTourIntent.id;
                        var startPoint = launchTourIntent.startPoint;
                        
                        launchTourIntent = null;
                        launchTour.Execute(id, Configuration.Value<int>(Cfg.TargetCubemapFaceResolution), cancelLaunchTour.Token, startPoint);
                    }
                    else
                    {
                        ToLobby();
                    }
                    
                    break;
                }
            }
        }

        public enum ScreenMode { Fullscreen, Windowed }
        
        public ScreenMode screenMode { get; private set; }

        /// <summary>
        /// The mode is stored only after ScreenSizeControl is called; an undefined enum value
        /// throws and leaves the stored mode unchanged.
        /// </summary>
        public void SetScreenMode(ScreenMode screenMode)
        {
            switch (screenMode)
            {
                case ScreenMode.Fullscreen:
                    ScreenSizeControl.ToFullscreen();
                    this.screenMode = screenMode;
                    break;
                case ScreenMode.Windowed:
                    ScreenSizeControl.ToWindowed();
                    this.screenMode = screenMode;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(screenMode), screenMode, null);
            }
        }

        /// <summary>
        /// Toggles between the two modes: any state other than Fullscreen switches to Fullscreen.
        /// </summary>
        public void ChangeScreenMode()
        {
            if (screenMode == ScreenMode.Fullscreen)
                SetScreenMode(ScreenMode.Windowed);
            else
                SetScreenMode(ScreenMode.Fullscreen);
        }
    }
}
