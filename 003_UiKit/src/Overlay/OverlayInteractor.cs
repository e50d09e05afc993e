/*
 * Links the overlay view to the tour. It passes overlays on from OverlayController and tracks the
 * playing tour, so overlays show only while a tour plays. It also relays changed settings and the
 * built elements as streams. A click goes either to the action use case or, when there are no
 * actions, to the tour's RawPoint.
 */
using System;
using System.Collections.Generic;
using Core;
using Domain.Entities;
using Domain.UseCases.ActionCases;
using Domain.UseCases.CoreCases;
using UniRx;
using UnityEngine;

namespace UiKit.Overlay
{
    /// <summary>
    /// The overlays of the playing tour, shown while it plays; a click runs the overlay's actions,
    /// or walks towards it when it has none.
    /// </summary>
    public class OverlayInteractor : IOverlayInteractor
    {
        private readonly OverlayController overlayController;
        private readonly ExecuteActionUseCase executeActionUseCase;
        private readonly BehaviorSubject<bool> show = new BehaviorSubject<bool>(false);
        private readonly Subject<Unit> changedSettings = new Subject<Unit>();
        /// <summary>
        /// Starts with an empty map so subscribers get one at once; each ChangeOverlayElements call
        /// replaces it whole.
        /// </summary>
        private readonly BehaviorSubject<Dictionary<string, IOverlayElement>> elements =
            new BehaviorSubject<Dictionary<string, IOverlayElement>>(new Dictionary<string, IOverlayElement>());
        private ITourObject tourObject;

        public OverlayInteractor(OverlayController overlayController, ExecuteActionUseCase executeActionUseCase, GetLaunchedTour getLaunchedTour)
        {
            this.overlayController = overlayController;
            this.executeActionUseCase = executeActionUseCase;
            getLaunchedTour.Observe().Subscribe(HandleTourStatus);
        }

        private void HandleTourStatus(TourLaunchStatus status)
        {
            // Any status other than Playing drops the tour, which hides the overlays and makes
            // ClickNoAction do nothing.
            tourObject = status is TourLaunchStatus.Playing playing ? playing.TourObject : null;
            show.OnNext(tourObject != null);
        }

        public IObservable<Dictionary<string, Core.TourModules.OverlayModule.Overlay>> OverlaysAsObservable() => overlayController.OverlaysAsObservable();

        public IObservable<bool> ShowAsObservable() => show;

        public IObservable<Unit> ChangedSettingsAsObservable() => changedSettings;

        public IObservable<Dictionary<string, IOverlayElement>> ChangeOverlayElementsAsObservable() => elements;

        /// <summary>
        /// Makes the elements be built again, e.g. in another language.
        /// </summary>
        public void ResetOverlays()
        {
            // Carries no data; subscribers only need to know that something changed.
            changedSettings.OnNext(default(Unit));
        }

        public void ExecuteAction(string[] index, Vector3 position)
        {
            executeActionUseCase.Execute(index, position);
        }

        public void ClickNoAction(Vector3 position)
        {
            // Sends the world position on the tour's RawPoint subject; with no tour playing,
            // nothing happens.
            tourObject?.RawPoint.OnNext(position);
        }

        public void ChangeOverlayElements(Dictionary<string, IOverlayElement> elements)
        {
            this.elements.OnNext(elements);
        }
    }
}
