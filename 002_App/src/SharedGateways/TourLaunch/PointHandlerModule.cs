using System;
using Core;
using Core.TourBuilder;
using UniRx;

namespace SharedGateways.TourLaunch
{
    /// <summary>
    /// The tour's current point as a stream: the point it stands at, then each point reached.
    /// </summary>
    public class PointHandlerModule : TourModule
    {
        private readonly BehaviorSubject<TourPoint> point = new BehaviorSubject<TourPoint>(null);

        public IObservable<TourPoint> AsObservable() => point.Where(p => p != null);

        public override void OnPoint(TourPoint tourPoint) => point.OnNext(tourPoint);
    }
}
