/*
 * Republishes the points from the playing tour's PointHandlerModule on one stream that outlives
 * individual tours. On Playing it subscribes to that module if the tour has one, and when nothing
 * is happening it drops those subscriptions; other statuses leave them in place.
 */
using System;
using Core.TourBuilder;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using SharedGateways.TourLaunch;
using UniRx;

namespace UiKit.Action {
    public class TourPointUseCase {
        /// <summary>
        /// Outside subscribers keep this stream across tours, since only the inner module
        /// subscriptions are cleared.
        /// </summary>
        private readonly Subject<TourPoint> tourPointSubject = new Subject<TourPoint>();
        private readonly CompositeDisposable disposable = new CompositeDisposable();
        
        public IObservable<TourPoint> TourPointAsObservable() {
            return tourPointSubject;
        }
        
        public TourPointUseCase(GetLaunchedTour getLaunchedTour) {
            getLaunchedTour.Observe().Subscribe(HandleTourStatus);
        }
        
        private void HandleTourStatus(TourLaunchStatus status) {
            if(status is TourLaunchStatus.Playing playing) {
                HandlePlayingTourStatus(playing);
            } else if (status is TourLaunchStatus.NothingIsHappening) {
                disposable.Clear();
            }
        }

        private void HandlePlayingTourStatus(TourLaunchStatus.Playing playing) {
            
            // A tour without this module adds no subscription and emits nothing here.
            var module = playing.TourObject.GetModule<PointHandlerModule>();
            if(module != null) {
                module.AsObservable().Subscribe(point => {
                    tourPointSubject.OnNext(point);
                }).AddTo(disposable);
            }
        }
    }
}
