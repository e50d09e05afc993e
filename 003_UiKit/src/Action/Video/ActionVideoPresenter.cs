/*
 * Holds the video popup state: the URL and position to play, the current tour object and the
 * display mode. Each change, whether it comes from the interactor, a Close intent or the display
 * mode repository, sets a new state built from State.Value together with the one changed part.
 */
using System;
using Core;
using UiKit.Base;
using UiKit.VR;
using UniRx;
using UnityEngine;

namespace UiKit.Action.Video {
    public class ActionVideoPresenter : Presenter<ActionVideoState, ActionVideoIntent, IActionVideoInteractor> {
        public ActionVideoPresenter(IActionVideoInteractor interactor, IDisplayModeRepository displayModeRepository) : base(interactor) {
            displayModeRepository.DisplayModeAsObservable().Subscribe(ChangeMode);
            // Also applies the mode read now, not only later changes.
            ChangeMode(displayModeRepository.Get());
        }
        
        protected override void Bind() {
            // The empty state is set before these subscriptions, so the handlers subscribed here
            // find a State.Value to build on.
            SetState(ActionVideoState.CreateEmptyState());
            interactor.ActionVideoAsObservable().Subscribe(ChangeVideo);
            interactor.TourObjectAsObservable().Subscribe(ChangeTour);
            
            intents.Where(intent => intent is ActionVideoIntent.Close).Select(intent => (ActionVideoIntent.Close) intent).Subscribe(ClosePopup);
        }
        
        private void ChangeTour(ITourObject tourObject) {
            SetState(ActionVideoState.CreateState(tourObject, State.Value));
        }
        
        private void ClosePopup(ActionVideoIntent.Close intent) {
            // Closing clears the URL and resets the position to zero.
            SetState(ActionVideoState.CreateState(null, Vector3.zero, State.Value));
        }
        
        private void ChangeVideo((string url, Vector3 position) action) {
            SetState(ActionVideoState.CreateState(action.url, action.position, State.Value));
        }
        
        private void ChangeMode(DisplayMode displayMode) {
            SetState(ActionVideoState.CreateState(displayMode, State.Value));
        }
    }
}
