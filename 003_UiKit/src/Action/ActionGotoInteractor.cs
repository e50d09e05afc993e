/*
 * Moves the playing tour to a target point when a goto action is executed. The constructor
 * subscribes to the launched-tour status, which keeps a reference to the playing tour object, and
 * to the executed actions, which Execute turns into a TimePoint published on that tour's
 * TargetPoint.
 */
using Core.TourModules.ActionModule;
using Domain.Entities;
using Domain.UseCases.ActionCases;
using Domain.UseCases.CoreCases;
using UiKit.Base;
using UiKit.VR;
using UniRx;
using UnityEngine;

namespace UiKit.Action {
    public class ActionGotoInteractor : IActionGotoInteractor {
        private readonly IDisplayModeRepository displayModeRepository;
        /// <summary>
        /// Set only while the status is Playing and null otherwise; Execute drops actions while it
        /// is null.
        /// </summary>
        private Core.ITourObject tourObject;

        public ActionGotoInteractor(ExecuteActionUseCase executeActionUseCase, GetLaunchedTour getLaunchedTour, IDisplayModeRepository displayModeRepository) {
            this.displayModeRepository = displayModeRepository;
            getLaunchedTour.Observe().Subscribe(HandleTourStatus);
            
            executeActionUseCase.ExecuteAsObservable().Where(action => action.action is ActionGoto).Select(action => action.action as ActionGoto).Subscribe(Execute);
        }

        private void HandleTourStatus(TourLaunchStatus status) {
            if (status is TourLaunchStatus.Playing playing) {
                tourObject = playing.TourObject;
            } else {
                tourObject = null;
            }
        }

        private void Execute(ActionGoto action) {
            if (tourObject == null) return;
            
            // In VR mode the rotation goes through ResetRightAxis first; the duration is divided
            // by 1000, so 1500 becomes 1.5.
            var q = displayModeRepository.Get() == DisplayMode.VrMode ? Core.TourModules.RegularModule.RegularModule.ResetRightAxis(action.q) : action.q;
            
            if (action.skybox.HasValue) {
                tourObject.TargetPoint.OnNext(new Core.TimePoint(action.skybox.Value, q, action.duration / 1000f));
                return;
            }
            
            // An absolute skybox takes precedence over the offset; the offset is added to the
            // current point id, so id 4 with offset -1 targets 3. With neither set, nothing is
            // sent.
            if (action.skybox_offset.HasValue) {
                tourObject.TargetPoint.OnNext(new Core.TimePoint(tourObject.CurrentTourPoint.Id + action.skybox_offset.Value, q, action.duration / 1000f));
            }
        }
    }
}
