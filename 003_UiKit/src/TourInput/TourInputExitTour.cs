/*
 * Forwards the exit button to the exit tour presenter while a tour plays: pressing dispatches
 * ExitButtonDown and releasing dispatches ExitButtonUp.
 */
using Domain.Entities;
using UiKit.Base;
using UiKit.ExitTour;
using UnityEngine;
using UnityEngine.InputSystem;
using Zenject;

namespace UiKit.TourInput
{
    public class TourInputExitTour : TourInputBase
    {
        [SerializeField]
        private InputActionReference actionExitTour;
        [Inject]
        private readonly ExitTourPresenter exitTourPresenter;

        /// <summary>
        /// Does not call the base hook, so tourObject and the modules stay unset here; these
        /// handlers do not use them.
        /// </summary>
        protected override void TourLaunchStatusPlaying(TourLaunchStatus.Playing playing)
        {
            actionExitTour.action.started += ActionExitStarted;
            actionExitTour.action.canceled += ActionExitCanceled;
        }

        protected override void TourLaunchStatusStopping()
        {
            // Also runs from OnDestroy through the base class, so the action handlers are removed
            // when this component goes.
            actionExitTour.action.started -= ActionExitStarted;
            actionExitTour.action.canceled -= ActionExitCanceled;
        }

        private void ActionExitCanceled(InputAction.CallbackContext context)
        {
            exitTourPresenter.Dispatch(new ExitTourIntent.ExitButtonUp());
        }

        private void ActionExitStarted(InputAction.CallbackContext context)
        {
            exitTourPresenter.Dispatch(new ExitTourIntent.ExitButtonDown());
        }
    }
}
