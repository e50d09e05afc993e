/*
 * Builds the in-tour UI. Show points the overlay canvas at the current camera and keeps it matched
 * to the display mode. It opens the buttons bar first, then the loading, minimap, reticle,
 * overlay, tooltip, highlighting, action, notice, exit and toast panels. Last, it parents the
 * shadow panel under the buttons bar's finish object. ToLobby leaves the tour by stopping it.
 */
using Core.TourBuilder;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UiKit.Base;
using UiKit.Fade;
using UiKit.Minimap;
using UiKit.Navigator;
using UiKit.Overlay;
using UiKit.Reticle;
using UiKit.SettingsConnected;
using UiKit.Utils;
using UiKit.ViewController;
using UiKit.VR;
using UniRx;
using UnityEngine;
using Zenject;

namespace App.Ui.Navigator
{
    public class TourPlayerNavigator : BaseView, ITourPlayerNavigator
    {
        [Inject] private UIController uiController;
        [Inject] private StopLaunchedTour stopTour;
        [Inject] private CameraMarker cameraMarker;
        [Inject] private IDisplayModeRepository displayModeRepository;
        [SerializeField] private Transform panelCanvas;
        [SerializeField] private Transform overlayCanvas;

        /// <summary>
        /// This is async void: the caller regains control at the first await, and the remaining
        /// panels are requested only after the buttons bar has been shown.
        /// </summary>
        public override async void Show()
        {
            overlayCanvas.gameObject.GetComponent<Canvas>().worldCamera = cameraMarker.Camera;
            displayModeRepository.DisplayModeAsObservable().Subscribe(ChangeMode).AddTo(this);

            // Awaited because the shadow panel at the end needs the finished buttons bar view.
            var buttonsBarView = await uiController.ShowPanel<ButtonsBar.ButtonsBarView>(panelCanvas);

            uiController.ShowPanel<Loading.LoadingConnectedView>(this.transform);
            uiController.ShowPanel<MinimapConnectedView>(this.transform);
            uiController.ShowPanel<ReticleTVView>(this.transform);
            uiController.ShowPanel<OverlayView>(overlayCanvas);
            uiController.ShowPanel<UiKit.Overlay.OverlayTooltip.UI.OverlayTooltipUIView>(this.transform);
            uiController.ShowPanel<UiKit.Overlay.OverlayTooltip.World.OverlayTooltipWorldView>(this.transform);
            uiController.ShowPanel<UiKit.Highlighting.HighlightingView>(this.transform);
            uiController.ShowPanel<UiKit.WorldHighlighting.WorldHighlightingView>(this.transform);
            uiController.ShowPanel<UiKit.Action.Popup.ActionPopupView>(this.transform);
            uiController.ShowPanel<UiKit.Action.Sound.ActionSoundView>(this.transform);
            uiController.ShowPanel<UiKit.ActionVideoConnected.ActionVideoConnectedView>(this.transform);
            uiController.ShowPanel<Notice.NoticeView>(this.transform);
            uiController.ShowPanel<UiKit.ExitTour.ExitTourView>(this.transform);
            uiController.ShowPanel<Toast.ToastConnectedView>(this.transform);

            // Falls back to panelCanvas when the buttons bar came back null or has no finish
            // object, so the shadow panel is still opened.
            uiController.ShowPanel<UiKit.Shadow.ShadowView>(buttonsBarView != null && buttonsBarView.finishObject != null ? buttonsBarView.finishObject.transform : panelCanvas);
        }

        public override void Hide()
        {

        }
        public override void ClickClose()
        {
        }

        public void ToLobby()
        {
            stopTour.Execute();
        }

        private void ChangeMode(DisplayMode displayMode)
        {
            // Same rule as the lobby's tour-estate canvas: VrMode uses the VR camera, any other
            // mode the regular camera.
            overlayCanvas.gameObject.GetComponent<Canvas>().worldCamera = displayMode == DisplayMode.VrMode ? cameraMarker.VRCamera : cameraMarker.Camera;
        }
        public void ShowMinimap()
        {
        }
    }
}
