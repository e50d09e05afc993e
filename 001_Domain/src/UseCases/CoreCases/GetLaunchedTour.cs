using System;
using Domain.Entities;
using UniRx;

namespace Domain.UseCases.CoreCases
{
  /// <summary>
  /// The launch status stream: the current status on subscribing (NothingIsHappening at first),
  /// then each change. LaunchTour and StopLaunchedTour set it.
  /// </summary>
  public class GetLaunchedTour
  {
    private readonly BehaviorSubject<TourLaunchStatus> status =
      new BehaviorSubject<TourLaunchStatus>(new TourLaunchStatus.NothingIsHappening());

    public IObservable<TourLaunchStatus> Observe() => status;

    internal TourLaunchStatus Current => status.Value;

    internal void Set(TourLaunchStatus value) => status.OnNext(value);
  }
}
