/*
 * Merges the tour's own busy signal with launch status into one loading stream. Any status other
 * than Playing forces false, so the loading panel cannot stay up after a stop or failure.
 */
using System;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using SharedGateways.TourLaunch;
using UiKit.Loading;
using UniRx;

namespace App.Ui.Loading
{
    /// <summary>
    /// True while the playing tour is processing; any status other than Playing ends it.
    /// </summary>
    public class LoadingInteractor : ILoadingInteractor
    {
        /// <summary>
        /// A plain Subject with no replay: subscribers see only values pushed after they subscribe.
        /// </summary>
        private readonly Subject<bool> interruption = new Subject<bool>();

        public LoadingInteractor(IInterruptionNotificator interruptionNotificator, GetLaunchedTour getLaunchedTour)
        {
            interruptionNotificator.InterruptionObservable.Subscribe(interruption.OnNext);
            // The constructor subscribes without keeping the subscriptions, so both feeds last as
            // long as their sources.
            getLaunchedTour.Observe()
                .Where(status => !(status is TourLaunchStatus.Playing))
                .Subscribe(status => interruption.OnNext(false));
        }

        public IObservable<bool> InterruptionObservable() => interruption;
    }
}
