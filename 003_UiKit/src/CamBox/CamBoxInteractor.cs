/*
 * Turns tour launch status and the regular module's fade requests into fade transitions for the
 * camera box. Fetching metadata fades the cubemap to black, playing hooks fade requests, stopping
 * unhooks them and fades back to the cubemap, and launching changes nothing.
 */
using System;
using Core.TourModules.RegularModule;
using Domain.Entities;
using Domain.UseCases.CoreCases;
using UniRx;

namespace UiKit.CamBox
{
    public class CamBoxInteractor : ICamBoxInteractor
    {
        private const float FadeInFadeOutDuration = 1.0f;

        /// <summary>
        /// Holds no state until the first status is handled.
        /// </summary>
        private readonly ReactiveProperty<CamBoxState> state = new ReactiveProperty<CamBoxState>();

        public CamBoxInteractor(GetLaunchedTour launchedTour)
        {
            launchedTour.Observe().Subscribe(status =>
            {
                switch (status)
                {
                    case TourLaunchStatus.GettingMeta _:
                        state.Value = new CamBoxState.TransactionState()
                        {
                            From = CamBoxState.CamBoxEnum.Cubemap,
                            To = CamBoxState.CamBoxEnum.Black,
                            Duration = FadeInFadeOutDuration,
                        };
                        break;
                    case TourLaunchStatus.Playing launched:
                        // The handler stays attached until a Stopping status for the same tour
                        // object removes it.
                        launched.TourObject.GetModule<RegularModule>().FadeRequestEvent += OnFadeRequest;
                        break;
                    case TourLaunchStatus.Stopping stopping:
                        stopping.TourObject.GetModule<RegularModule>().FadeRequestEvent -= OnFadeRequest;

                        state.Value = new CamBoxState.TransactionState()
                        {
                            From = CamBoxState.CamBoxEnum.Black,
                            To = CamBoxState.CamBoxEnum.Cubemap,
                            Duration = FadeInFadeOutDuration,
                        };
                        break;
                    case TourLaunchStatus.Launching _:
                        break;
                    // Any other status fades from black back to the cubemap, as on stop.
                    default:
                        state.Value = new CamBoxState.TransactionState()
                        {
                            From = CamBoxState.CamBoxEnum.Black,
                            To = CamBoxState.CamBoxEnum.Cubemap,
                            Duration = FadeInFadeOutDuration,
                        };
                        break;
                }
            });
        }

        public void OnFadeRequest(RegularModule.FadeRequest request)
        {
            // A fade-in goes from clear to black and a fade-out from black to clear, over the
            // requested duration.
            state.Value = new CamBoxState.TransactionState()
            {
                From = request.IsFadeIn ? CamBoxState.CamBoxEnum.Clear : CamBoxState.CamBoxEnum.Black,
                To = request.IsFadeIn ? CamBoxState.CamBoxEnum.Black : CamBoxState.CamBoxEnum.Clear,
                Duration = request.Duration,
            };
        }

        /// <summary>
        /// Each assignment is a new instance without an Equals override, so every status or request
        /// is emitted even when the values repeat.
        /// </summary>
        public IObservable<CamBoxState> ObserveState => state;
    }
}
