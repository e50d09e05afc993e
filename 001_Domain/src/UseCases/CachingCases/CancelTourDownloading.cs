/*
 * Cancels a tour's download by reading its badge once and writing back a changed status. A queued
 * Order reverts to its earlier status, and an active Downloading becomes Online with the progress
 * reached. Other statuses are written back unchanged, and a failed read writes nothing.
 */
using System;
using Domain.Contracts;
using Domain.Entities;
using UniRx;

namespace Domain.UseCases.CachingCases
{
  public class CancelTourDownloading
  {
    private readonly IToursRepository tourRepo;

    public CancelTourDownloading(
      IToursRepository tourRepo)
    {
      this.tourRepo = tourRepo;
    }

    public void Execute(int tourId)
    {
      tourRepo.GetTour(tourId)
        .Take(1)
        .Where(either => either is RightEither<Exception, TourBadge>)
        .Select(x => ((RightEither<Exception, TourBadge>) x).Value)
        .Select(StatusTransformation)
        .Subscribe(badge => tourRepo.SetTour(badge));
    }

    private static TourBadge StatusTransformation(TourBadge badge)
    {
      switch (badge.PersistenceStatus)
      {
        case TourPersistenceStatus.Order order:
          return badge.CopyWithChangedStatus(order.GetRevertedStatus());

        // ActualDownloading sees the status leave Downloading at its next check and stops with
        // Cancel.
        case TourPersistenceStatus.Downloading downloading:
          return badge.CopyWithChangedStatus(
            new TourPersistenceStatus.Online(downloading.DownloadedBytes, downloading.TourSizeInBytes));

        default:
          return badge;
      }
    }
  }
}
