/*
 * Queues tours for download and drives each through the schedule system. An Online or Deprecated
 * tour becomes an Order and is saved and scheduled. When the schedule system emits,
 * ActualDownloading runs, and its response decides the next step. Finished and cancelled runs
 * release the queue with Ok, and retriable errors go back through Retry. Internal errors delete
 * the cached files and mark the tour Crash. RestoreDownloadingTours reschedules tours left in
 * Downloading or Order, Orders first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Entities;
using UniRx;

namespace Domain.UseCases.CachingCases
{
  public class DownloadTour
  {
    private readonly IScheduleSystem scheduleSystem;

    private readonly IToursRepository tourRepo;

    private readonly IActualDownloading actualDownloading;

    private readonly DeleteTour deleteTour;

    public DownloadTour(
      IScheduleSystem scheduleSystem,
      IToursRepository tourRepo,
      IActualDownloading actualDownloading,
      DeleteTour deleteTour)
    {
      this.scheduleSystem = scheduleSystem;
      this.tourRepo = tourRepo;
      this.actualDownloading = actualDownloading;
      this.deleteTour = deleteTour;
    }
    
    public void Execute(int tourId, int resolution)
    {
      // Only badges that end up as Order pass the filter: Online or Deprecated tours converted
      // here, and tours already in Order.
      tourRepo.GetTour(tourId).Take(1)
        .WhereRight()
        .Select(badge => CreateOrderFromOnlineOrDeprecatedTour(badge, resolution))
        .Where(badge => badge.PersistenceStatus is TourPersistenceStatus.Order).Subscribe(badge =>
        {
          tourRepo.SetTour(badge);
          Schedule(badge, resolution);
        });
    }


    public void RestoreDownloadingTours()
    {
      tourRepo.GetAllTours().Take(1).WhereRight()
        .Subscribe(tours =>
        {
          // Ascending order puts Order tours before Downloading ones, since the comparer ranks
          // Downloading highest.
          foreach (var tour in tours.Where(tour =>
              tour.PersistenceStatus is TourPersistenceStatus.Downloading
              || tour.PersistenceStatus is TourPersistenceStatus.Order)
            .OrderBy(tour => tour.PersistenceStatus,
              new TourPersistenceStatusComparer()))
          {
            switch (tour.PersistenceStatus)
            {
              case TourPersistenceStatus.Downloading downloading:
                Schedule(tour, downloading.TexturesResolution);
                break;
              case TourPersistenceStatus.Order order:
                Schedule(tour, order.TexturesResolution);
                break;
            }
          }
        });
    }

    /// <summary>
    /// Any other status returns the badge unchanged, so the caller's Order filter drops it.
    /// </summary>
    private static TourBadge CreateOrderFromOnlineOrDeprecatedTour(TourBadge badge, int texturesResolution)
    {
      switch (badge.PersistenceStatus) 
      {
        case TourPersistenceStatus.Online online:
          return badge.CopyWithChangedStatus(new TourPersistenceStatus.Order(online,
            texturesResolution));
        case TourPersistenceStatus.Deprecated deprecated:
          return badge.CopyWithChangedStatus(new TourPersistenceStatus.Order(deprecated,
            texturesResolution)); 
      }

      return badge;
    }

    private void Schedule(TourBadge tour, int resolution)
    {
      // Switch drops the pending result of an earlier run if the schedule system emits again, so
      // only the latest run's response is handled.
      scheduleSystem.Schedule(tour, resolution)
        .Select(tuple => actualDownloading.Execute(tour.Id, resolution).ToObservable())
        .Switch()
        .Subscribe(response =>
        {
          switch (response)
          {
            case DownloadingProcessResponse.Finish:
            case DownloadingProcessResponse.Cancel:
              scheduleSystem.Ok();
              break;
            // An internal error deletes the tour's cached files and then marks the tour Crash, as
            // the delete resets the status first. The next queued item is released only after that.
            case DownloadingProcessResponse.ErrorInternal:
              deleteTour.Execute(tour.Id);
              tourRepo.SetTour(tour.CopyWithChangedStatus(new TourPersistenceStatus.Crash(
                "TODO Reason",
                tour.PersistenceStatus.DownloadedBytes)));
              scheduleSystem.Ok();
              break;
            case DownloadingProcessResponse.ErrorRetry:
              // Ok is not called here; the schedule system is asked to retry this tour at the same
              // resolution.
              scheduleSystem.Retry(tour, resolution);
              break;
            default:
              throw new ArgumentOutOfRangeException(nameof(response), response, null);
          }
        });
    }

    private class TourPersistenceStatusComparer : IComparer<TourPersistenceStatus>
    {
      /// <summary>
      /// Ranks Downloading above every other status and treats all others as equal. For example,
      /// Compare(Downloading, Order) is 1 and Compare(Order, Downloading) is -1.
      /// </summary>
      public int Compare(TourPersistenceStatus x, TourPersistenceStatus y)
      {
        if (x is TourPersistenceStatus.Downloading) return y is TourPersistenceStatus.Downloading ? 0 : 1;
        if (y is TourPersistenceStatus.Downloading) return -1;
        return 0;
      }
    }
  }
}
