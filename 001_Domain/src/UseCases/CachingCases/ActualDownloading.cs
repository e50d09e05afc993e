/*
 * Runs one tour's download to the end. It watches the tour's badge changes, fetches the file list
 * and computes a diff against stored files. It deletes and downloads files while publishing
 * progress as Downloading status, then stores the tour's meta and marks the tour Offline. After
 * every awaited step it rechecks the latest badge, and throws OperationCanceledException if the
 * tour has left Downloading. Network and HTTP errors map to ErrorRetry, cancellation to Cancel,
 * and any other exception to ErrorInternal.
 */
using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Entities;
using Domain.UseCases.AuthCases;
using Domain.UseCases.TourCases;
using UnityEngine;
using UniRx;

namespace Domain.UseCases.CachingCases
{
  public class ActualDownloading : IActualDownloading
  {
    private readonly IScheduleSystem scheduleSystem;
    
    private readonly IToursRepository tourRepo;

    private readonly IServerApi server;

    private readonly ITourMetaRepository metaRepo;

    private readonly ITourPersistenceHandle persistence;
    
    private readonly GetTourBadgeChanges getTourBadgeChanges;

    private readonly GetCredentials getCredentials;
    
    public ActualDownloading(ITourPersistenceHandle persistence, IServerApi server, ITourMetaRepository metaRepo, IToursRepository tourRepo, GetTourBadgeChanges getTourBadgeChanges, GetCredentials getCredentials)
    {
      this.persistence = persistence;
      this.server = server;
      this.persistence = persistence;
      this.metaRepo = metaRepo;
      this.tourRepo = tourRepo;
      this.getTourBadgeChanges = getTourBadgeChanges;
      this.getCredentials = getCredentials;
    }

    public async UniTask<DownloadingProcessResponse> Execute(int tourId, int resolution)
    {
      // Holds the latest badge event for this tour, so each status check reads current state. It
      // is disposed in finally.
      var tourChangeProperty =
        getTourBadgeChanges
          .Observe()
          .Where(x => EitherReferencesToTour(x, tourId))
          .ToSequentialReadOnlyReactiveProperty();
      var processFile = string.Empty;
      try
      {
        var either = await tourChangeProperty.First().ToUniTask();
        // At the start the tour must be Downloading or queued as Order. Any other status, or an
        // unavailable tour, cancels the run.
        EnsureTourStatus(
          tourChangeProperty.Value,
          status => status is not TourPersistenceStatus.Downloading
            && status is not TourPersistenceStatus.Order);
        // Every progress update below is copied from this first badge.
        either.TryGetRight(out var badge);
        // An Order badge is switched to Downloading with zero progress, because every later check
        // cancels unless the status is Downloading.
        if (badge.PersistenceStatus is not TourPersistenceStatus.Downloading)
          SetDownloadingStatus(badge, 0, 0, resolution);
        var filesEither =
          await server.GetFilesOfTour(tourId, resolution, GetCredentials());
        EnsureTourCacheNotCanceled(tourChangeProperty.Value);
        var tourFiles = ExceptionExtraction(filesEither);

        var totalSize = tourFiles.TotalSize;
        SetDownloadingStatus(badge, 0, totalSize, resolution);

        var diff = await persistence.EvaluateDiff(tourId, tourFiles);
        EnsureTourCacheNotCanceled(tourChangeProperty.Value);
        
        // Bytes already present are the total minus the bytes still to fetch, clamped at zero. For
        // example, a total of 1000 with 300 to download gives 700.
        var toDownloadSize = diff.Download.Sum(file => file.Size);
        var alreadyDownloadedSize = Math.Max(totalSize - toDownloadSize, 0);
        SetDownloadingStatus(badge, alreadyDownloadedSize, totalSize, resolution);
        
        foreach (var file in diff.Delete)
        {
          // processFile names the step in progress for the catch-block logs and is cleared once
          // the step succeeds.
          processFile = "Delete: " + file.Url;
          await persistence.DeleteForTour(tourId, file);
          processFile = String.Empty;
          EnsureTourCacheNotCanceled(tourChangeProperty.Value);
        }

        foreach (var file in diff.Download)
        {
          processFile = "Download: " + file.Url;
          await persistence.DownloadForTour(tourId, file);
          processFile = String.Empty;
          EnsureTourCacheNotCanceled(tourChangeProperty.Value);
          // Progress grows by each finished file. For example, 700 already present plus a 300-byte
          // file gives 1000 of 1000.
          alreadyDownloadedSize += file.Size;

          SetDownloadingStatus(badge, alreadyDownloadedSize, totalSize, resolution);
        }

        processFile = "GetMeta";
        var metaEither = await server.GetMetaOfTour(tourId, GetCredentials());
        processFile = String.Empty;
        EnsureTourCacheNotCanceled(tourChangeProperty.Value);
        // A failed meta fetch is rethrown through ExceptionExtraction, so the tour is not marked
        // Offline.
        if (metaEither.TryGetRight(out var meta))
        {
          metaRepo.SetMetaForTour(tourId, meta);
        }
        else
        {
          ExceptionExtraction(metaEither);
        }

        tourRepo.SetTour(badge.CopyWithChangedStatus(new TourPersistenceStatus.Offline(totalSize, resolution)));

        return DownloadingProcessResponse.Finish;
      }
      catch (NetworkException e)
      {
        // Network and HTTP failures both ask the caller to retry.
        Debug.Log($"Downloading NetworkException {tourId} --- {processFile} --- {e}");
        return DownloadingProcessResponse.ErrorRetry;
      }
      catch (HttpException e)
      {
        Debug.Log($"Downloading HttpException {tourId} --- {processFile} --- {e}");
        return DownloadingProcessResponse.ErrorRetry;
      }
      catch (OperationCanceledException e)
      {
        // Raised by the status checks when the tour is cancelled or becomes unavailable.
        Debug.Log($"Downloading OperationCanceledException {tourId} --- {processFile} --- {e}");
        return DownloadingProcessResponse.Cancel;
      }
      catch (Exception e)
      {
        Debug.Log($"Downloading Exception {tourId} --- {processFile} --- {e}");
        return DownloadingProcessResponse.ErrorInternal;
      }
      finally
      {
        tourChangeProperty.Dispose();
      }
    }

    /// <summary>
    /// Returns null when the repository holds an exception instead of credentials.
    /// </summary>
    private Credentials? GetCredentials()
    {
      if (getCredentials.Get().TryGetRight(out var credentials))
      {
        return credentials;
      }

      return default;
    }

    /// <summary>
    /// Matches events about tourId whether the tour is unavailable (TourId on the left value) or
    /// available (the badge's Id).
    /// </summary>
    private static bool EitherReferencesToTour(Either<TourIsUnavailableForUser, TourBadge> x, int tourId)
    {
      if (x is LeftEither<TourIsUnavailableForUser, TourBadge> left
          && left.Value.TourId == tourId)
      {
        return true;
      }

      if (x is RightEither<TourIsUnavailableForUser, TourBadge> right
          && right.Value.Id == tourId)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Returns normally only for a badge whose status the predicate rejects. A matching status, or
    /// no badge at all, throws OperationCanceledException.
    /// </summary>
    internal static void EnsureTourStatus(
      Either<TourIsUnavailableForUser, TourBadge> either,
      Func<TourPersistenceStatus, bool> predicate)
    {
      if (either.TryGetRight(out var badge))
      {
        if (predicate(badge.PersistenceStatus)) throw new OperationCanceledException();
      }
      else
      {
        throw new OperationCanceledException();
      }
    }

    internal static void EnsureTourCacheNotCanceled(
      Either<TourIsUnavailableForUser, TourBadge> either)
    {
      EnsureTourStatus(
        either,
        status => status is not TourPersistenceStatus.Downloading);
    }

    private void SetDownloadingStatus(
      TourBadge tourBadge,
      long downloadedSizeArg,
      long totalSizeArg,
      int texturesResolution)
    {
      tourRepo.SetTour(
        tourBadge.CopyWithChangedStatus(
          new TourPersistenceStatus.Downloading(downloadedSizeArg, totalSizeArg, texturesResolution)));
    }

    /// <summary>
    /// Returns the right value or throws the left exception, so Execute's catch blocks classify the
    /// failure by its type.
    /// </summary>
    internal static T ExceptionExtraction<T>(Either<Exception, T> either)
    {
      switch (either)
      {
        case LeftEither<Exception, T> left:
          throw left.Value;
        case RightEither<Exception, T> right:
          return right.Value;
        default:
          throw new Exception();
      }
    }
  }
}
