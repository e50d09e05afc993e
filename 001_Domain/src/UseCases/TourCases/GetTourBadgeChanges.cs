using System;
using Domain.Contracts;
using Domain.Entities;

namespace Domain.UseCases.TourCases
{
  /// <summary>
  /// Every known tour's badge on subscribing, then every change of a badge, or that a tour is no
  /// longer available to the user.
  /// </summary>
  public class GetTourBadgeChanges
  {
    private readonly IToursRepository tourRepo;

    public GetTourBadgeChanges(IToursRepository tourRepo)
    {
      this.tourRepo = tourRepo;
    }

    public IObservable<Either<TourIsUnavailableForUser, TourBadge>> Observe() => tourRepo.ObserveChanges();
  }
}
