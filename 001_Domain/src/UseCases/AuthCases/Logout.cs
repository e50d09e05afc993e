/*
 * Signs the user out by storing a no-credentials result and marking the user's estates as lacking
 * auth data. A private helper can move a tour that is in the Downloading state back to Online,
 * keeping the bytes it already had.
 */
using Domain.Contracts;
using Domain.Entities;
using System;
using Cysharp.Threading.Tasks;
using UniRx;
using System.Linq;

namespace Domain.UseCases.AuthCases
{
  public class Logout
  {
    private readonly IHierarchyRepository hierarchy;
    private readonly IToursRepository tourRepo;
    private readonly ICredentialsRepository credentialsRepository;

    public Logout(ICredentialsRepository credentialsRepository,
      IHierarchyRepository hierarchy, IToursRepository tourRepo)
    {
      this.credentialsRepository = credentialsRepository;
      this.hierarchy = hierarchy;
      this.tourRepo = tourRepo;
    }

    public void Execute()
    {
      AsyncExecution();
    }

    /// <summary>
    /// There is no await in the body, so both steps run synchronously and the returned task is
    /// already complete.
    /// </summary>
    public async UniTask AsyncExecution()
    {
      credentialsRepository.Set(Either<Exception, Credentials>.From(new NoCredentials()));
      hierarchy.SetEstatesForUserUnsync(new ObserveUserEstatesProblem.NoAuthData());
    }

    private void MakeDownloadingToursOnline(int[] userEstateIds)
    {
      if (userEstateIds == null || userEstateIds.Length == 0)
      {
        return;
      }

      // Only the first emission is read, and only the first Downloading badge among those tours is
      // reset, with its total size set to 0.
      tourRepo.GetTours(userEstateIds)
        .Take(1)
        .WhereRight()
        .Select((TourBadge[] badges) => badges.FirstOrDefault(x => x.PersistenceStatus is TourPersistenceStatus.Downloading))
        .Where(badge => !badge.Equals(null))
        .Subscribe(badge => tourRepo.SetTour(badge.CopyWithChangedStatus(
          new TourPersistenceStatus.Online(badge.PersistenceStatus.DownloadedBytes, 0))));
    }
  }
}
