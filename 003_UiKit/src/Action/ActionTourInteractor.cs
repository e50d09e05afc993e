/*
 * Turns executed tour actions into launch intents for another tour. Tour status is tracked so the
 * playing tour object is known. On each tour action a start point is chosen, a LaunchIntent is
 * published to subscribers of LaunchTourAsObservable, and then the launched tour is stopped.
 */
using System;
using Core.TourBuilder;
using Core.TourModules.ActionModule;
using Core.TourModules.RegularModule;
using Domain.Entities;
using Domain.UseCases.ActionCases;
using Domain.UseCases.CoreCases;
using UiKit.Base;
using UniRx;
using UnityEngine;

namespace UiKit.Action {
    public class ActionTourInteractor : IActionTourInteractor {
        private readonly StopLaunchedTour stopLaunchedTour;
        private Core.ITourObject tourObject;
        /// <summary>
        /// Has no initial value, so subscribers see only intents published after they subscribe.
        /// </summary>
        private readonly Subject<LaunchIntent> launchTourSubject = new Subject<LaunchIntent>();

        public IObservable<LaunchIntent> LaunchTourAsObservable() {
            return launchTourSubject;
        }
        
        public ActionTourInteractor(ExecuteActionUseCase executeActionUseCase, StopLaunchedTour stopLaunchedTour, GetLaunchedTour getLaunchedTour) {
            this.stopLaunchedTour = stopLaunchedTour;
            getLaunchedTour.Observe().Subscribe(HandleTourStatus);
            executeActionUseCase.ExecuteAsObservable().Where(action => action.action is ActionTour).Select(action => action.action as ActionTour).Subscribe(Execute);
        }

        private void HandleTourStatus(TourLaunchStatus status) {
            if (status is TourLaunchStatus.Playing playing) {
                tourObject = playing.TourObject;
            } else {
                tourObject = null;
            }
        }

        private void Execute(ActionTour action) {
            IStartPoint startPoint = null;
            
            // Keeping position needs a playing tour; otherwise the skybox branch is tried, and
            // with no skybox either the start point stays null.
            if (tourObject != null && action.keep_position) {
                var regularModule = tourObject.GetModule<RegularModule>();
                
                // Without a regular module or a spectator the rotation falls back to identity.
                var cameraRotation = regularModule != null && regularModule.Spectator != null  ? regularModule.Spectator.transform.rotation : Quaternion.identity;

                startPoint = new StartPointKeepPosition(tourObject.CurrentTourPoint.Position, cameraRotation);
            } else if (action.skybox.HasValue) {
                startPoint = new SkyboxPoint(action.skybox.Value, action.q);
            }

            // The start point is built before the stop call, while the tour object still refers to
            // the tour being left.
            launchTourSubject.OnNext(new LaunchIntent(action.id, startPoint));
            stopLaunchedTour.Execute();
        }
    }

    /// <summary>
    /// Pairs the target tour id with an optional start point, which may be null.
    /// </summary>
    public class LaunchIntent {
        public readonly int id;
        public readonly IStartPoint startPoint;

        public LaunchIntent(int id, IStartPoint startPoint) {
            this.id = id;
            this.startPoint = startPoint;
        }
    }
}
