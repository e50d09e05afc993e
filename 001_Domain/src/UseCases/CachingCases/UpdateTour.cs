using Domain.Contracts;
using Domain.Entities;
using UniRx;

namespace Domain.UseCases.CachingCases
{
  /// <summary>
  /// Downloads a Deprecated tour (an Offline tour whose server copy is newer) again at the
  /// resolution it was stored in; DownloadTour orders it and the download replaces the changed files.
  /// </summary>
  public class UpdateTour
  {
    private readonly IToursRepository tourRepo;

    private readonly DownloadTour downloadTour;

    public UpdateTour(IToursRepository tourRepo, DownloadTour downloadTour)
    {
      this.tourRepo = tourRepo;
      this.downloadTour = downloadTour;
    }

    public void Execute(int tourId)
    {
      tourRepo.GetTour(tourId).Take(1).WhereRight()
        .Where(badge => badge.PersistenceStatus is TourPersistenceStatus.Deprecated)
        .Subscribe(badge => downloadTour.Execute(
          tourId, ((TourPersistenceStatus.Deprecated) badge.PersistenceStatus).TexturesResolution));
    }
  }
}
