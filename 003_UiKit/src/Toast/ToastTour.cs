/*
 * Shows an error toast for every exception a playing tour reports. When the launched tour's status
 * becomes Playing, it subscribes to that tour's ErrorObservable and forwards each exception
 * message to ToastUseCase; when the status becomes NothingIsHappening, those subscriptions are
 * disposed. Other statuses leave them as they are.
 */
using System;
using UniRx;

namespace UiKit.Toast
{
    using Domain.Entities;
    using Domain.UseCases.CoreCases;

    public class ToastTour
    {
        private readonly ToastUseCase toastUseCase;
        /// <summary>
        /// Clear, unlike Dispose, keeps the container usable for the next tour's subscription.
        /// </summary>
        private readonly CompositeDisposable disposable = new CompositeDisposable();
        
        public ToastTour(GetLaunchedTour getLaunchedTour, ToastUseCase toastUseCase)
        {
            this.toastUseCase = toastUseCase;
            getLaunchedTour
                .Observe()
                .Subscribe(HandleTourStatus);
        }

        private void HandleTourStatus(TourLaunchStatus status)
        {
            if (status is TourLaunchStatus.Playing playing)
            {
                HandlePlayingTourStatus(playing);
            }
            else if (status is TourLaunchStatus.NothingIsHappening)
            {
                HandleNothingIsHappeningTourStatus();
            }
        }

        private void HandleNothingIsHappeningTourStatus()
        {
            disposable.Clear();
        }

        private void HandlePlayingTourStatus(TourLaunchStatus.Playing playing)
        {
            playing.TourObject.ErrorObservable
                .Subscribe(exception => { toastUseCase.ErrorToast(exception.Message); })
                .AddTo(disposable);
        }
    }
}
