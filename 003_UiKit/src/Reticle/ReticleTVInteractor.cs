/*
 * Turns calls into three streams the presenter reads: position with its reticle info, type, and
 * disable signals. The streams are plain subjects, so they keep no last value and reach only
 * observers already subscribed.
 */
using System;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UniRx;

namespace UiKit.Reticle
{
    /// <summary>
    /// Relays reticle changes to the presenter and hides the reticle whenever no tour plays.
    /// </summary>
    public class ReticleTVInteractor : IReticleTVInteractor
    {
        private readonly Subject<(ReticleTVState.IPosition, IReticleInfo)> position = new Subject<(ReticleTVState.IPosition, IReticleInfo)>();
        private readonly Subject<ReticleType> type = new Subject<ReticleType>();
        private readonly Subject<Unit> disable = new Subject<Unit>();

        public ReticleTVInteractor(GetLaunchedTour getLaunchedTour)
        {
            // Every launch status that is not Playing disables the reticle, which clears its
            // position in the presenter state.
            getLaunchedTour.Observe()
                .Where(status => !(status is TourLaunchStatus.Playing))
                .Subscribe(status => Disable());
        }

        public void ChangePosition(ReticleTVState.IPosition position, IReticleInfo reticleInfo)
        {
            this.position.OnNext((position, reticleInfo));
        }

        public void ChangeType(ReticleType type)
        {
            this.type.OnNext(type);
        }

        public void Disable()
        {
            // Carries no data; only the event matters.
            disable.OnNext(default(Unit));
        }

        public IObservable<(ReticleTVState.IPosition, IReticleInfo)> PositionAsObservable() => position;

        public IObservable<ReticleType> TypeAsObservable() => type;

        public IObservable<Unit> DisableAsObservable() => disable;
    }
}
