/*
 * Removes a tour's offline copy. It marks the tour Online with zero sizes and unlinks the tour
 * from its cache records. Records no other tour still links lose their file and database entry.
 * Then the tour's cache record and meta are dropped. ObserveDeleting emits true at the start and
 * false at the end, even after a failure.
 */
using System.IO;
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Contracts.Cache;
using Domain.Entities;
using UnityEngine;
using UniRx;

namespace Domain.UseCases.CachingCases
{
  public class DeleteTour
  {
    private readonly IToursRepository tourRepo;

    private readonly ICacheLinker linker;

    private readonly ICacheDatabase cacheDatabase;

    private readonly ITourCacheRecord tourRecord;

    private readonly ITourMetaRepository metaRepository;

    private readonly Subject<bool> deleting;
    public DeleteTour(
      IToursRepository tourRepo,
      ICacheLinker linker,
      ICacheDatabase cacheDatabase,
      ITourCacheRecord tourRecord,
      ITourMetaRepository metaRepository)
    {
      this.tourRepo = tourRepo;
      this.linker = linker;
      this.cacheDatabase = cacheDatabase;
      this.tourRecord = tourRecord;
      this.metaRepository = metaRepository;
      deleting = new Subject<bool>();
    }

    public IObservable<bool> ObserveDeleting => deleting;

    public async UniTask Execute(int tourId)
    {
      deleting.OnNext(true);
      try
      {
        var either = await tourRepo.GetTour(tourId).Take(1).ToUniTask();
        if (either.TryGetRight(out var tourBadge))
        {
          tourRepo.SetTour(tourBadge.CopyWithChangedStatus(new TourPersistenceStatus.Online(0, 0)));
          // Linked records are read before UnlinkAll, since afterwards the tour no longer links
          // them.
          var linkedRecords = linker.GetLinkedRecords(tourId);
          var yieldQuant = 0;
          linker.UnlinkAll(tourId);
          foreach (var rec in linkedRecords)
          {
            // A record that no other tour links any more is deleted with its file.
            if (linker.LinkCount(rec.Id) == 0)
            {
              File.Delete(Path.Combine(AppPath.Cache, rec.Destination));
              cacheDatabase.Remove(rec.Id);
              // Yields to the Unity update loop after every sixth deletion: the counter resets
              // once it passes 5. This spreads a long deletion over frames.
              yieldQuant++;
              if (yieldQuant > 5)
              {
                await UniTask.Yield(PlayerLoopTiming.Update);
                yieldQuant = 0;
              }
            }
          }

          this.tourRecord.Remove(tourId);
          metaRepository.RemoveMetaForTour(tourId);
        }
      }
      catch (Exception e)
      {
        // Failures are only logged, so the returned task still completes normally and earlier
        // deletions stay done.
        Debug.Log($"Какая-то хуйня произошла во время удаления {e}");
      }
      finally
      {
        deleting.OnNext(false);
      }
    }
  }
}
