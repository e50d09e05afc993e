using System;
using System.Linq;
using Cysharp.Threading.Tasks;
using Domain.Contracts;
using Domain.Entities;

namespace Domain.UseCases.EstateCases
{
  /// <summary>
  /// An estate's tours from the server, merged into the tours repository (their badges come
  /// through GetTourBadgeChanges); gives the tours' ids.
  /// </summary>
  public class GetToursOfEstate
  {
    private readonly IServerApi server;
    private readonly IToursRepository tourRepo;
    private readonly ICredentialsRepository credentialsRepository;

    public GetToursOfEstate(IServerApi server, IToursRepository tourRepo, ICredentialsRepository credentialsRepository)
    {
      this.server = server;
      this.tourRepo = tourRepo;
      this.credentialsRepository = credentialsRepository;
    }

    /// <summary>
    /// Starts the request at once; emits one value.
    /// </summary>
    public IObservable<Either<GetToursOfEstateProblems, int[]>> Execute(int estateId) => ExecuteAsync(estateId).ToObservable();

    public async UniTask<Either<GetToursOfEstateProblems, int[]>> ExecuteAsync(int estateId)
    {
      Credentials? credentials = credentialsRepository.Get().TryGetRight(out var c) ? c : null;
      var either = await server.GetToursOfEstate(estateId, credentials);
      if (either.TryGetRight(out var tours))
      {
        tourRepo.SetToursOfEstate(estateId, tours);
        return Either<GetToursOfEstateProblems, int[]>.From(tours.Select(tour => tour.Id).ToArray());
      }

      either.TryGetLeft(out var e);
      if (e is HttpException http && (http.responseCode == 401 || http.responseCode == 403))
      {
        // Refused: the tours once listed for this estate are no longer the user's.
        tourRepo.SetToursOfEstate(estateId, new TourBadge[0]);
        return Either<GetToursOfEstateProblems, int[]>.From(new GetToursOfEstateProblems.NoCredentials());
      }

      return Either<GetToursOfEstateProblems, int[]>.From(new GetToursOfEstateProblems.Network(e));
    }
  }
}
